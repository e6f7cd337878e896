namespace rentals {
    
    
    /// <summary>
    /// Secured class.
    /// </summary>
    /// <remarks>
    /// Auto-generated partial class.
    /// </remarks>
    public partial class Secured {
        
        /// <summary>
        /// form1 control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        /// <summary>
        /// password control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox password;
        
        /// <summary>
        /// cancel control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button cancel;
        
        /// <summary>
        /// confirm control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button confirm;
        
        /// <summary>
        /// Label1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label Label1;
    }
}
