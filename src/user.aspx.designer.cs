namespace rentals {
    
    
    /// <summary>
    /// user class.
    /// </summary>
    /// <remarks>
    /// Auto-generated partial class.
    /// </remarks>
    public partial class user {
        
        /// <summary>
        /// form1 control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        /// <summary>
        /// Image1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Image Image1;
        
        /// <summary>
        /// name control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label name;
        
        /// <summary>
        /// userid control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label userid;
        
        /// <summary>
        /// dob control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label dob;
        
        /// <summary>
        /// gender control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label gender;
        
        /// <summary>
        /// email control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label email;
        
        /// <summary>
        /// edit control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button edit;
        
        /// <summary>
        /// Button1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button Button1;
        
        /// <summary>
        /// GridView1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.GridView GridView1;
        
        /// <summary>
        /// FileUpload1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        
        /// <summary>
        /// RadioButtonList1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
        
        /// <summary>
        /// upload control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button upload;
        
        /// <summary>
        /// Label1 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label Label1;
        
        /// <summary>
        /// Label2 control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label Label2;
    }
}
