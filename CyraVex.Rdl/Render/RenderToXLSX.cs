using System.IO;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace CyraVex.Rdl.Render
{
    /// <summary>
    /// The XLS export written as an Office Open XML workbook (.xlsx): the same sheets, with the
    /// styles' colours set as RGB (an XLSX workbook has no palette).
    /// </summary>
    public class RenderToXLSX : RenderToXls
    {
        protected override IWorkbook FactoryWorkBook(Stream fileStream)
        {
            return fileStream == null ? new XSSFWorkbook() : new XSSFWorkbook(fileStream);
        }

        protected override ICellStyle CreateCellStyle(IWorkbook workBook, TextStyle ts)
        {
            XSSFCellStyle style = (XSSFCellStyle)base.CreateCellStyle(workBook, ts);
            ((XSSFFont)style.GetFont(workBook)).SetColor(Rgb(ts.Color));
            style.SetFillForegroundColor(Rgb(ts.BackgroundColor));
            style.SetTopBorderColor(Rgb(ts.BorderColor.Top));
            style.SetBottomBorderColor(Rgb(ts.BorderColor.Bottom));
            style.SetLeftBorderColor(Rgb(ts.BorderColor.Left));
            style.SetRightBorderColor(Rgb(ts.BorderColor.Right));
            return style;
        }

        static XSSFColor Rgb(System.Drawing.Color color)
        {
            return new XSSFColor(new byte[] { color.R, color.G, color.B });
        }
    }
}
