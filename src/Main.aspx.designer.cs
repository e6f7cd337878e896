namespace rentals {
    
    
    /// <summary>
    /// Main class.
    /// </summary>
    /// <remarks>
    /// Auto-generated partial class.
    /// </remarks>
    public partial class Main {
        
        /// <summary>
        /// form1 control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        /// <summary>
        /// username control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox username;
        
        /// <summary>
        /// name1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator name1;
        
        /// <summary>
        /// psw control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox psw;
        
        /// <summary>
        /// RequiredFieldValidator1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        
        /// <summary>
        /// register control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button register;
        
        /// <summary>
        /// signin control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button signin;
        
        /// <summary>
        /// Label1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label Label1;
    }
}
