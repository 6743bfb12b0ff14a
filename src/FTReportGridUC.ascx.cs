using System;
using System.Data;
using System.IO;
using System.Net.Mail;
using System.Web.UI;
using System.Web.UI.WebControls;
using FT.GenericBL;

/// <summary>
/// The site's report grid: one GridView with columns generated from the data, an export button
/// and, when EmailReport is on, an e-mail button with a box for the address.
/// </summary>
public partial class UserControls_FTReportGridUC : FT.BaseUC
{
    #region Class Level Variables

    private string[] arrColumnAlignment = { };
    private string[] arrColumnSize = { };
    private string strEmailSubject = "";

    #endregion

    #region Events

    public event EventHandler<GridViewRowEventArgs> gvRowEvent;
    public event EventHandler<ImageClickEventArgs> gvExportEvent;
    public event EventHandler<EventArgs> gvEmailEvent;

    #endregion

    #region Public Properties

    /// <summary>
    /// The report's GridView.
    /// </summary>
    public GridView ReportGrid
    {
        get { return gvReport; }
    }

    /// <summary>
    /// Comma list of the columns' alignments, by column position.
    /// </summary>
    public string ColumnAlignment
    {
        set { arrColumnAlignment = value.Split(','); }
    }

    /// <summary>
    /// Comma list of the columns' widths, by column position; "0" sets no width.
    /// </summary>
    public string ColumnSize
    {
        set { arrColumnSize = value.Split(','); }
    }

    public string GridHeaderCss
    {
        set { gvReport.HeaderStyle.CssClass = value; }
    }

    public string GridRowCss
    {
        set { gvReport.RowStyle.CssClass = value; }
    }

    public string GridAltRowCss
    {
        set { gvReport.AlternatingRowStyle.CssClass = value; }
    }

    public string GridFooterCss
    {
        set { gvReport.FooterStyle.CssClass = value; }
    }

    public Unit Width
    {
        set { gvReport.Width = value; }
    }

    public Unit BorderWidth
    {
        set { gvReport.BorderWidth = value; }
    }

    /// <summary>
    /// A plain flag: Mono's GridView has no custom paging (AllowCustomPaging) to hand it to.
    /// </summary>
    public bool CustomPaging { get; set; }

    public bool CSVReport { get; set; }

    public bool PrintReport { get; set; }

    /// <summary>
    /// Shows the e-mail button and the address box.
    /// </summary>
    public bool EmailReport
    {
        set
        {
            imgEmail.Visible = value;
            txtEmailId.Visible = value;
        }
    }

    public string EmailSubject
    {
        set { strEmailSubject = value; }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Binds the grid to a DataView or a DataTable.
    /// </summary>
    public void BindReportGrid(object objDataSource)
    {
        gvReport.DataSource = objDataSource;
        gvReport.DataBind();
    }

    /// <summary>
    /// Answers the request with the rendered grid as an Excel download named strFileName.xls, and
    /// nothing of the page after it.
    /// </summary>
    public void ExportReportGrid(StringWriter stringWrite, DataTable dtReport, string strFileName)
    {
        Response.Clear();
        Response.ContentType = "application/vnd.ms-excel";
        Response.AddHeader("Content-Disposition", "attachment; filename=" + strFileName + ".xls");
        Response.Write(stringWrite.ToString());
        Response.Flush();
        Response.SuppressContent = true;
        Context.ApplicationInstance.CompleteRequest();
    }

    /// <summary>
    /// Sends the rendered grid as an HTML mail to the address in the box, through the SMTP
    /// settings of Web.config.
    /// </summary>
    public void EmailReportGrid(StringWriter stringWrite, DataTable dtReport)
    {
        using (MailMessage objMail = new MailMessage())
        using (SmtpClient objSmtp = new SmtpClient())
        {
            objMail.To.Add(txtEmailId.Text.Trim());
            objMail.Subject = strEmailSubject;
            objMail.Body = stringWrite.ToString();
            objMail.IsBodyHtml = true;
            objMail.BodyEncoding = System.Text.Encoding.UTF8;
            objSmtp.Send(objMail);
        }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Applies the column alignments and sizes to the row, then raises gvRowEvent.
    /// </summary>
    protected void gvReport_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                if (i < arrColumnAlignment.Length && arrColumnAlignment[i] != "")
                {
                    e.Row.Cells[i].HorizontalAlign = (HorizontalAlign)Enum.Parse(typeof(HorizontalAlign), arrColumnAlignment[i], true);
                }
                if (i < arrColumnSize.Length && arrColumnSize[i] != "" && arrColumnSize[i] != "0")
                {
                    e.Row.Cells[i].Width = Unit.Parse(arrColumnSize[i]);
                }
            }
            if (gvRowEvent != null)
            {
                gvRowEvent(this, e);
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("FTReportGridUC.ascx", "gvReport_RowDataBound", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    protected void imgExport_Click(object sender, ImageClickEventArgs e)
    {
        if (gvExportEvent != null)
        {
            gvExportEvent(this, e);
        }
    }

    protected void imgEmail_Click(object sender, ImageClickEventArgs e)
    {
        if (gvEmailEvent != null)
        {
            gvEmailEvent(this, e);
        }
    }

    #endregion
}
