/*
 * Holds the laid-out form of a report: three root fixed containers for body, page header and page
 * footer, plus one list of distinct styles that elements refer to by index. Elements add styles
 * through AddBoxStyle or AddTextStyle, which reuse the index of an equal style. SetSizes lays out
 * all three roots, then hides body elements whose style colour has zero alpha.
 */
using System;
using System.Collections.Generic;


namespace CyraVex.Rdl.Render
{
    using Engine;
    using Runtime;

    public class EvaluatedReport
    {
        public Container BodyContainer;
        public Container PageHeaderContainer;
        public Container PageFooterContainer;
        private List<BoxStyle> _styleList = new List<BoxStyle>();
        public Report _report;
        public EvaluatedReport(Report rpt, Context context)
        {
            _report = rpt;
            // Root containers have no parent, so the evaluated report is assigned explicitly;
            // their children copy it from them.
            BodyContainer = new FixedContainer(null, rpt);
            BodyContainer.Width = rpt.Width;
            BodyContainer.EvaluatedReport = this;
            BodyContainer.StyleIndex = AddBoxStyle(Style.DefaultStyle, context);
            PageHeaderContainer = new FixedContainer(null, rpt);
            PageHeaderContainer.Width = rpt.Width;
            PageHeaderContainer.EvaluatedReport = this;
            PageHeaderContainer.StyleIndex = AddBoxStyle(Style.DefaultStyle, context);
            PageFooterContainer = new FixedContainer(null, rpt);
            PageFooterContainer.Width = rpt.Width;
            PageFooterContainer.EvaluatedReport = this;
            PageFooterContainer.StyleIndex = AddBoxStyle(Style.DefaultStyle, context);
        }
        public Report Report
        {
            get { return _report; }
        }
        public void SetSizes()
        {
            PageHeaderContainer.SetSizes();
            PageFooterContainer.SetSizes();
            BodyContainer.SetVisibleForElements();
            BodyContainer.SetSizes();
            // Numbers each style with a fully transparent colour by a running non-zero count;
            // other styles stay 0. Example: styles [opaque, clear, clear] give [0, 1, 2]. The body
            // is sized before this, so elements hidden here still count in the sizes.
            int invisibleStyleCount = 0;
            byte[] invisibleStyle = new byte[StyleList.Count];
            for (int i = 0 ; i < invisibleStyle.Length; i++)
            {
                if (StyleList[i].Color.A == 0)
                {
                    invisibleStyle[i] = (byte) ++invisibleStyleCount;
                }
            }
            if(invisibleStyleCount > 0)
                BodyContainer.SetInvisibleByStyle(invisibleStyle);
        }
        internal int AddBoxStyle(Style style, Context context)
        {
            BoxStyle StyleObj = style.GetBoxStyle(context);
            int StyleObjIndex = StyleObj.StyleIndex;
            // Fast path: the style object remembers its index from an earlier add, and the entry
            // at that index is the very same object.
            if (StyleObjIndex >= 0 && StyleObjIndex < _styleList.Count && _styleList[StyleObjIndex] == StyleObj)
            {
                return StyleObjIndex;
            }
            for (int i = 0; i < _styleList.Count; i++)
            {
                BoxStyle SpecificStyle = _styleList[i];
                // Otherwise a linear search by value. A match points the Style at the stored
                // instance and returns that instance's index.
                if (StyleObj.Equals(SpecificStyle))
                {
                    style.CurrentBoxStyle = SpecificStyle;
                    return i;
                }
            }
            // A new style is appended, and its index is saved on the object for the fast path.
            _styleList.Add(StyleObj);
            return (StyleObj.StyleIndex = _styleList.Count - 1);
        }
        internal int AddTextStyle(Style style, Context context)
        {
            // Same steps as AddBoxStyle with the text variant. Both share one list, so indices
            // from either resolve through StyleList.
            BoxStyle StyleObj = style.GetTextStyle(context);
            int StyleObjIndex = StyleObj.StyleIndex;
            if (StyleObjIndex >= 0 && StyleObjIndex < _styleList.Count && _styleList[StyleObjIndex] == StyleObj)
            {
                return StyleObjIndex;
            }
            for (int i = 0; i < _styleList.Count; i++)
            {
                BoxStyle SpecificStyle = _styleList[i];
                if (StyleObj.Equals(SpecificStyle))
                {
                    style.CurrentBoxStyle = SpecificStyle;
                    return i;
                }
            }
            _styleList.Add(StyleObj);
            return (StyleObj.StyleIndex = _styleList.Count - 1);
        }
        public List<BoxStyle> StyleList
        {
            get { return _styleList; }
        }
    }
}
