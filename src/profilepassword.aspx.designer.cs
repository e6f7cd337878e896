namespace rentals {
    
    
    /// <summary>
    /// profilepassword class.
    /// </summary>
    /// <remarks>
    /// Auto-generated partial class.
    /// </remarks>
    public partial class profilepassword {
        
        /// <summary>
        /// form1 control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        /// <summary>
        /// p1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox p1;
        
        /// <summary>
        /// p2 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox p2;
        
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
