namespace rentals {
    
    
    /// <summary>
    /// registeration class.
    /// </summary>
    /// <remarks>
    /// Auto-generated partial class.
    /// </remarks>
    public partial class registeration {
        
        /// <summary>
        /// form1 control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        /// <summary>
        /// name control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox name;
        
        /// <summary>
        /// name1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator name1;
        
        /// <summary>
        /// date control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox date;
        
        /// <summary>
        /// RequiredFieldValidator1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        
        /// <summary>
        /// gender control.
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList gender;
        
        /// <summary>
        /// RequiredFieldValidator2 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        
        /// <summary>
        /// username control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox username;
        
        /// <summary>
        /// RequiredFieldValidator3 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        
        /// <summary>
        /// p1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox p1;
        
        /// <summary>
        /// RequiredFieldValidator4 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
        
        /// <summary>
        /// p2 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox p2;
        
        /// <summary>
        /// login control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button login;
        
        /// <summary>
        /// register control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button register;
        
        /// <summary>
        /// Label1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label Label1;
    }
}
