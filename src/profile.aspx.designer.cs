namespace rentals {
    
    
    /// <summary>
    /// profile class.
    /// </summary>
    /// <remarks>
    /// Auto-generated partial class.
    /// </remarks>
    public partial class profile {
        
        /// <summary>
        /// form1 control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        /// <summary>
        /// Image1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Image Image1;
        
        /// <summary>
        /// userid control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label userid;
        
        /// <summary>
        /// name control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox name;
        
        /// <summary>
        /// dob control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox dob;
        
        /// <summary>
        /// gender control.
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList gender;
        
        /// <summary>
        /// email control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox email;
        
        /// <summary>
        /// Button2 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button Button2;
        
        /// <summary>
        /// Button1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button Button1;
        
        /// <summary>
        /// Label1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label Label1;
        
        /// <summary>
        /// Button3 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button Button3;
    }
}
