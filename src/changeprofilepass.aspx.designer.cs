namespace rentals {
    
    
    /// <summary>
    /// changeprofilepass class.
    /// </summary>
    /// <remarks>
    /// Auto-generated partial class.
    /// </remarks>
    public partial class changeprofilepass {
        
        /// <summary>
        /// form1 control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        /// <summary>
        /// username control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label username;
        
        /// <summary>
        /// oldpsw control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox oldpsw;
        
        /// <summary>
        /// newpsw control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox newpsw;
        
        /// <summary>
        /// newpsw1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox newpsw1;
        
        /// <summary>
        /// Button3 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button Button3;
        
        /// <summary>
        /// Button2 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button Button2;
        
        /// <summary>
        /// Label1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label Label1;
    }
}
