/*
 * Writes report text elements as semicolon-separated rows into a UTF-8 byte array. It either walks
 * the body container tree depth-first or iterates each split page's children in order. A new row
 * starts whenever an element's AbsoluteTop differs from the previous element's, so elements need
 * to arrive grouped by vertical position. Fields holding a newline, semicolon or double quote are
 * quoted. StopEvaluation sets a flag that both walks check before each element, which cuts the
 * output short.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CyraVex.Rdl.Render
{
    public class RenderToCSV : IProcessingEvaluating
    {
        /// <summary>
        /// Absolute top of the row being written; -1 means no row has started, so no line break is
        /// written before the first cell.
        /// </summary>
        private int currentRow = -1;
        /// <summary>
        /// True until the first cell of the current row is written, which suppresses the leading
        /// separator.
        /// </summary>
        private bool firstColumn;
        private const char SEPARATOR = ';';
        private const char KWALIFIKATOR = '"';


        /// <summary>Die Referenz auf den Status.</summary>
        private bool stopEvaluating;
        /// <summary>Tritt ein, wenn progress auswertung eintritt.</summary>
        public event ProgressEvaluatingDelegate ProgressEvaluating;


        /// <summary>
        /// Rendert das angegebene evaluated report.
        /// </summary>
        /// <param name="evaluatedReport">Die Referenz auf den EvaluatedReport.</param>
        public byte[] Render(EvaluatedReport evaluatedReport)
        {
            stopEvaluating = false;
            // Resetting the row lets a renderer instance be reused without a stray newline at the
            // start of the output.
            currentRow = -1;

            // zapsání do paměti proudu
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.IO.StreamWriter sw = new System.IO.StreamWriter(ms, Encoding.UTF8);

            RenderContainer(evaluatedReport.BodyContainer, sw);

            // Closing flushes the writer's buffer into the stream before its bytes are copied out;
            // MemoryStream.ToArray still works on a closed stream.
            sw.Close();
            return ms.ToArray();
        }

        /// <summary>
        /// Rendert das angegebene evaluated report.
        /// </summary>
        /// <param name="pageSplitter">Die Referenz auf den PageSplitter.</param>
        public byte[] Render(PageSpliter pageSplitter)
        {
            stopEvaluating = false;
            currentRow = -1;

            // zapsání do paměti proudu
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.IO.StreamWriter sw = new System.IO.StreamWriter(ms, Encoding.UTF8);

            // Only each page's regular Children are written; elements held in a page's
            // LargeElements list are not visited.
            foreach (SinglePage page in pageSplitter.Pages)
                RenderList(page.Children, sw);

            sw.Close();
            return ms.ToArray();
        }


        private void RenderContainer(Container container, System.IO.StreamWriter sw)
        {
            foreach (Element element in container.Children)
            {
                if (stopEvaluating) return;
                
                if (element.IsContainer)
                { // rekurzivně procházím dovnitř
                    RenderContainer(element as Container, sw);
                }
                else
                {
                    TextElement textElement = element as TextElement;
                    if (textElement != null)
                        RenderText(textElement, sw);
                }
            }
        }



        private void RenderList(List<Element> container, System.IO.StreamWriter sw)
        {
            foreach (Element element in container)
            {
                if (stopEvaluating) return;
                TextElement textElement = element as TextElement;
                if (textElement != null)
                    RenderText(textElement, sw);
            }
        }

        private void RenderText(TextElement te, System.IO.StreamWriter sw)
        {
            // Cells with tops 0, 0 and 20 give "a;b", a newline, then "c". A cell whose top
            // returns to an earlier value starts a new line rather than rejoining the old row.
            if (te.AbsoluteTop != currentRow)
            {
                if (currentRow >= 0)
                    sw.WriteLine();
                currentRow = te.AbsoluteTop;
                firstColumn = true;
            }
            if (firstColumn)
                firstColumn = false;
            else
                sw.Write(SEPARATOR);
            WriteTextBox(te.Text, sw);
        }

        private void WriteTextBox(string txt, System.IO.StreamWriter sw)
        {
            // optimalizace - napsat rovnou text pokud neobsahuje konec řádky, oddělovač ani kvalifikátor
            bool textOK = true; // je to zjednodušení algoritmu není času aby se tohle zefektivňovalo
            for (int i = 0; i < txt.Length; ++i)
            {
                char numb = txt[i];
                if (numb != '\n' && numb != SEPARATOR && numb != KWALIFIKATOR)
                    continue;
                textOK = false;
                break;
            }

            // For example, a;b is written as "a;b", and say "hi" is written as "say ""hi""".
            if (!textOK) sw.Write(KWALIFIKATOR);
            sw.Write(textOK ? txt : txt.Replace("\"", "\"\""));
            if (!textOK) sw.Write(KWALIFIKATOR);
        }


        /// <summary>
        /// Befiehlt, um das processing stop.
        /// </summary>
        public void StopEvaluation()
        {
            stopEvaluating = true;
        }
    }
}
