using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace CyraVex.Rdl.Render
{
    public class PageSpliter
    {
        private EvaluatedReport evaluatedReport;
        private SinglePage headerPage, footerPage;

        private List<SinglePage> pages = new List<SinglePage>();
        private SinglePage currentPage;
        private int currentPageNumber = -1;
        private int nextPageReservation = 0;

        public int TotalWidth = 0; // total width of pages in case pageflag = 0/1 = walls
        public int TotalHeight = 0; // total height of pages PDF, HTML
        public int TopMargin, BottomMargin, LeftMargin, RightMargin;
        public int BodyWidth;
        public int BodyHeight;
        private int originalWidth, originalHeight;
        private int pageEnforceFlag;

        //Minimální výška paddingu stránky.
        private const int MINIMAL_ELEMENT_SIZE = 64; // It prevents to put single element at the end of page.

        /// <summary>
        /// Maximální výška stránky, pokud je interaktivní velikost -1 
        /// </summary>
        internal const int MAXIMAL_PAGE_SIZE = 1073741823;

        /// <summary>
        /// Vrátí pole all stránek.
        /// </summary>
        public List<SinglePage> Pages { get { return pages; } }

        /// <summary>
        /// Vrátí hlavičkovou stránku všech stránek.
        /// </summary>
        public SinglePage Header { get { return headerPage; } }

        /// <summary>
        /// Vrátí zápatí stránky všech stránek.
        /// </summary>
        public SinglePage Footer { get { return footerPage; } }

        /// <summary>
        /// Vrátí vyhodnocení reportu.
        /// </summary>
        public EvaluatedReport EvaluatedRaport { get { return evaluatedReport; } }

        /// <summary>
        /// Vrátí barvu stránek.
        /// </summary>
        public SolidBrush PageColor
        {
            get
            {
                Color color = evaluatedReport.Report.PageColor;
                if (color.IsEmpty || color.A == 0) color = Color.White;
                return new SolidBrush(color); 
            }
        }

        ElementInfo elementInfo = new ElementInfo(); // Tohle je poslední ukazatel na prvek nad kterým se myš nachází.

        /// <summary>
        /// Vrátí velikost stránky (Width, Height).
        /// </summary>
        public Size PageSize(SinglePage page)
        {
            int w = page.OriginalWidth + LeftMargin + RightMargin;
            // For an endless page, its fitted BodyHeight is used in place of the huge nominal
            // height.
            int h = ((page.OriginalHeight < MAXIMAL_PAGE_SIZE) ? page.OriginalHeight : page.BodyHeight) + TopMargin + BottomMargin + headerPage.BodyHeight + footerPage.BodyHeight;
            return new Size(w, h);
        }

        private List<Element> largeElements = new List<Element>();

        #region Constructors
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="rpt"></param>
        public PageSpliter(EvaluatedReport rpt) :
            this(rpt, (rpt.Report.InteractiveHeight == 0) ? int.MaxValue : (rpt.Report.InteractiveHeight == 1) ? rpt.Report.PageHeight : rpt.Report.InteractiveHeight)
        { // interactive
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="rpt"></param>
        /// <param name="height"></param>
        public PageSpliter(EvaluatedReport rpt, int height) :
            this(rpt, height, new Padding(rpt.Report.LeftMargin, rpt.Report.TopMargin, rpt.Report.RightMargin, rpt.Report.BottomMargin))
        {
        }
        #endregion

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="rpt"></param>
        /// <param name="height"></param>
        /// <param name="margins"></param>
        public PageSpliter(EvaluatedReport rpt, int height, Padding margins)
        {
            largeElements = new List<Element>();

            evaluatedReport = rpt;
            rpt.SetSizes();

            TopMargin = margins.Top;
            BottomMargin = margins.Bottom;
            LeftMargin = margins.Left;
            RightMargin = margins.Right;

            originalWidth = rpt.BodyContainer.Width;
            originalHeight = height;
            TotalWidth = rpt.BodyContainer.Width + LeftMargin + RightMargin;
            TotalHeight = rpt.BodyContainer.Height + TopMargin + BottomMargin;

            BodyWidth = originalWidth;
            headerPage = new SinglePage(0, BodyWidth, rpt.PageHeaderContainer.Height, pageFlag: 0/*No page flags.*/);
            WalkThroughHeaderFooter(rpt.PageHeaderContainer, headerPage);

            footerPage = new SinglePage(0, BodyWidth, rpt.PageFooterContainer.Height, pageFlag: 0/*No page flags.*/);
            WalkThroughHeaderFooter(rpt.PageFooterContainer, footerPage);

            // A height at or above MAXIMAL_PAGE_SIZE means one endless page, so no margins or
            // header and footer heights are subtracted from it.
            BodyHeight = (originalHeight < MAXIMAL_PAGE_SIZE) ? originalHeight - TopMargin - BottomMargin - headerPage.BodyHeight - footerPage.BodyHeight : MAXIMAL_PAGE_SIZE;

            GetNextPage(0, false);
            // Only the first child of the body gets the root flag; InsertPageBreakElements stops
            // climbing at it, and FinalSettings skips it when it is a page's first child.
            rpt.BodyContainer.Children[0].Flag |= Element.ElementStatusEnum.IsRootElement;
            WalkThroughBody(rpt.BodyContainer, 0);
            currentPage = null;
            // When the last page holds only containers, it is dropped, but at least one page
            // always remains.
            if (pages.Count > 1 && pages[pages.Count - 1].IsPageEmpty)
                pages.Remove(pages[pages.Count - 1]);
            for (int i = 0; i < pages.Count; i++)
                pages[i].FinalSettings();
        }

        /// <summary>
        /// Nastaví velikost stránky.
        /// </summary>
        /// <param name="name"></param>
        private void SetPageSize(string name)
        {
            // A name such as Page_WxH sets this page's size. A missing or non-positive part falls
            // back to the original size, and each given part sets its enforce bit: width is 2,
            // height is 1.
            if (name.StartsWith("Page"))
            {
                int start = name.LastIndexOf('_');
                int crossPos = name.LastIndexOf('x');
                if (crossPos > start && start > 0)
                {
                    int width, height;
                    if (!int.TryParse(name.Substring(start + 1, crossPos - (start + 1)), out width))
                        width = -1;

                    if (!int.TryParse(name.Substring(crossPos + 1), out height))
                        height = -1;

                    int enforceFlags = 0; // Bude nastaveno true to je enforce;
                    if (width <= 0)
                        width = originalWidth + LeftMargin + RightMargin;
                    else
                        enforceFlags |= 2; // bitová hodnota

                    if (height <= 0)
                        height = originalHeight;
                    else
                        enforceFlags |= 1; // bitová hodnota
                    pageEnforceFlag = enforceFlags;

                    BodyWidth = width - LeftMargin - RightMargin; // Should be enforce
                    BodyHeight = (height < MAXIMAL_PAGE_SIZE) ? height - TopMargin - BottomMargin - headerPage.BodyHeight - footerPage.BodyHeight : MAXIMAL_PAGE_SIZE; // Should be enforce
                }
            }
        }

        /// <summary>
        /// Rozdělí stránky report do stránek skrz svislou osu.
        /// </summary>
        public void HorizontalSplit()
        {
            this.HorizontalSplit(evaluatedReport.Report.PageWidth);
        }

        /// <summary>
        /// Rozdělí stránky report do stránek skrz svislou osu a pro danou šířku.
        /// </summary>
        /// <param name="width">Šířka stránky na kterou se bude stránka dělit.</param>
        public void HorizontalSplit(int width)
        {
            PageSpliterEx hExtender = new PageSpliterEx(this, width);
        }




        /// <summary>
        /// Nalezne odpovídající stránku pro zadanou pozici v celém reportu.
        /// </summary>
        /// <param name="elementTopPosition"></param>
        private void FindCorrectPage(int elementTopPosition)
        {
            for (int i = pages.Count - 1; i >= 0; i--)
            {
                SinglePage page = pages[i];
                if (page.CurrentTop <= elementTopPosition)
                {
                    currentPage = page;
                    currentPageNumber = i;
                    page.Restart(page.CurrentTop - page.CurrentTopGap, page.OriginalWidth, page.OriginalHeight, page.PageFlag);
                    break;
                }
            }
        }


        /// <summary>
        /// Vrátí další stránku.
        /// </summary>
        /// <param name="currentTop">Pozice na stránce.</param>
        /// <param name="isElement"></param>
        /// <returns></returns>
        private void GetNextPage(int currentTop, bool isElement)
        {
            // The page number advances only when the current page holds a non-container element,
            // so a page that carries nothing but containers is reused instead of being left blank.
            if (currentPage == null || !currentPage.IsPageEmpty)
                currentPageNumber++;
            if (pages.Count <= currentPageNumber)
                pages.Add(currentPage = new SinglePage(currentTop, BodyWidth, BodyHeight, pageEnforceFlag));
            else
            {
                currentPage = pages[currentPageNumber];
                // A page that was already created, for example by an earlier page break, but ends
                // above this top cannot take the element, so the search moves on to the following
                // page.
                if (currentTop >= currentPage.CurrentBottom)
                {
                    if (currentPage.IsPageEmpty)
                    {
                        currentPage.Restart(currentTop, currentPage.OriginalWidth, currentPage.OriginalHeight, currentPage.PageFlag);
                        return;
                    }
                    // Regular element when current page has ended (taken from pages by some upper PageBreak element)
                    GetNextPage(currentTop, isElement); // Use another page, recursivity
                    return;
                }
                else if (isElement)
                    currentTop = currentPage.CurrentTop - currentPage.CurrentTopGap;
            }

            currentPage.Restart(currentTop, BodyWidth, BodyHeight, pageEnforceFlag);
            nextPageReservation = 0;
            // Elements that still cross the new page's top stay in the list and are added to that
            // page; an element that ended above the page is dropped, and the index is not advanced
            // after a removal.
            for (int i = 0; i < largeElements.Count; )
            {
                if (currentPage.CheckLargeElement(largeElements[i]))
                    i++;
                else
                    largeElements.RemoveAt(i);
            }
        }

        /// <summary>
        /// Vloží stránku.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="rearangeChild"></param>
        private void InsertPageBreakElements(Element element, bool rearangeChild)
        {
            // The recursion climbs to the root first, so every ancestor of a page-broken element
            // is marked as spanning pages, from the outermost container inward.
            if ((element.Flag & Element.ElementStatusEnum.IsRootElement) == 0)
                InsertPageBreakElements(element.Parent, rearangeChild);

            if (!largeElements.Contains(element))
                largeElements.Add(element);

            if (!rearangeChild)
                return;

            // The element is moved from the normal children to the large elements, and its
            // recorded Y offset moves with it, because the two pairs of lists must stay
            // index-aligned.
            int pos = currentPage.Children.IndexOf(element);
            if (pos >= 0)
            {
                currentPage.Children.RemoveAt(pos);
                int articleTop = currentPage.ChildrenOnPageY[pos];
                currentPage.ChildrenOnPageY.RemoveAt(pos);
                currentPage.LargeElements.Add(element);
                currentPage.LargeElementsY.Add(articleTop);
            }
        }


        /// <summary>
        /// Uprvaví velikost další stránky.
        /// </summary>
        private void CorrectSizeOfNextPage(Element element)
        {
            currentPage.AddElement(element);

            // FlowContainer also increases height of page header on next pages (RepeatWith)
            FlowContainer flow = element as FlowContainer;
            if (flow != null && flow.RepeatList != null)
            {
                // The heights of repeated headers accumulate in nextPageReservation, and that
                // space is kept free by the KeepTogether test that runs before the next page is
                // taken.
                foreach (Element head in flow.RepeatList)
                    nextPageReservation += head.Height;
            }
        }


        /// <summary>
        /// Projde jednotlivé prvky v reportu a zpracuje je.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="parentBottom"></param>
        /// <returns></returns>
        private bool WalkThroughBody(Container container, int parentBottom)
        {
            bool hasPageBreakAfter = false;

            foreach (Element element in container.Children)
            {
                if ((element.Flag & Element.ElementStatusEnum.IsVisibleNow) == 0)
                    continue;

                int elementHeight = element.Height;
                int elementTop = element.AbsoluteTop;
                int elementBottom = elementTop + elementHeight;

                // Small correction to report page (a little more optimal when PageHeight = 1 < InteractiveHeight = 2).
                // Looking for correct page if element with incremented page was not written yet.
                if (elementTop < currentPage.CurrentTop)
                    FindCorrectPage(elementTop);

                int pageTop = elementTop - currentPage.CurrentTop;
                int pageBottom = pageTop + elementHeight;

                bool isNextPage = hasPageBreakAfter;

                // Checking for page-break before, called from parent or previous element or at least container by some recursion step up
                if (element.PageBreakBefore)
                {
                    InsertPageBreakElements(element.Parent, true);
                    isNextPage = true;
                }

                // Checking whether the element overflows the current page
                if (currentPage.BodyHeight < pageBottom) // If element bottom goes into next page
                {
                    // KeepTogether moves the element to a new page only when it would fit there
                    // once the repeated-header reservation is taken off; a taller element is split
                    // anyway.
                    if (element.KeepTogether && currentPage.BodyHeight - nextPageReservation >= elementHeight)
                        isNextPage = true;

                    // Minimal element height enforsed a new page (too less space for this element)
                    if (currentPage.BodyHeight - pageTop < MINIMAL_ELEMENT_SIZE)
                        isNextPage = true;
                }

                if (isNextPage) // Choosing a new page now
                {
                    // This could skip first element behind of previous page
                    if ((element.Flag & Element.ElementStatusEnum.IsGap) != 0)
                        continue;

                    if (element.PageBreakBefore == true)
                        SetPageSize(element.ReportElement.FindName());

                    // Non-container elements restart the existing page at its own top minus the
                    // gap, while containers start the page at the element's own top.
                    GetNextPage(elementTop, !element.IsContainer);
                }

                // The test uses the page bottom after any page change, so an element that is still
                // taller than the space left is stored as a large element that spans several
                // pages.
                bool isLargeElement = (elementBottom > currentPage.CurrentBottom);
                if (isLargeElement)
                {
                    if (element.IsFlowContainer)
                        CorrectSizeOfNextPage(element);
                    else
                        currentPage.AddLargeElement(element);

                    largeElements.Add(element);
                }
                else
                    currentPage.AddElement(element);

                // Climbing up and putting a page-breaker in middle of containers (now page still on CurrentBottom)
                if (hasPageBreakAfter = element.PageBreakAfter)
                    InsertPageBreakElements(element.Parent, rearangeChild: false);

                // DFS - climbing down
                if (element.IsContainer)
                {
                    hasPageBreakAfter |= WalkThroughBody(element as Container, elementBottom);
                    // Once its children have been placed, a container that spans pages is taken
                    // out of largeElements, so it is not carried onto pages after its own subtree.
                    if (isLargeElement)
                        largeElements.Remove(element);
                }
            }
            return hasPageBreakAfter;
        }

        /// <summary>
        /// Projde jednotlivé prvky v hlavičce reportu a zpracuje je.
        /// </summary>
        /// <param name="container">Container v kterém se prvky nachází.</param>
        /// <param name="page">Strana na kterou budou prvky zaznamenány.</param>
        private void WalkThroughHeaderFooter(Container container, SinglePage page)
        {
            foreach (Element element in container.Children)
            {
                if ((element.Flag & Element.ElementStatusEnum.IsVisibleNow) == 0)
                    continue;

                page.Children.Add(element);
                page.ChildrenOnPageY.Add(element.Top); // On these rows there is no vertical contrraction or so. It is all displayed comprehensivly.

                Container innerContainer = element as Container;
                if (innerContainer != null)
                {
                    WalkThroughHeaderFooter(innerContainer, page);
                }
                else if (element is TextElement)
                {
                    // Cheking for @pagenumber or @pagecount dynamic fields in textbox
                    CheckDynamicField(page, element);
                }
            }
        }

        private void CheckDynamicField(SinglePage page, Element element)
        {
            CyraVex.Rdl.Engine.TextBox textBox = element.ReportElement as CyraVex.Rdl.Engine.TextBox;
            if (textBox != null)
            {
                string formula = textBox.Formula;
                // The test uses "> 0", so a formula that begins exactly with the field at index 0
                // is not registered as dynamic.
                if (formula.IndexOf("Globals!PageNumber", StringComparison.Ordinal) > 0 || formula.IndexOf("Globals!TotalPages", StringComparison.Ordinal) > 0)
                    page.AddDynamicElement(element);
            }
        }

        /// <summary>
        /// Vrátí informace o prvku, který se nachází na zadané pozici stránky.
        /// </summary>
        /// <param name="page">Stránka, na které se hledá.</param>
        /// <param name="posX">Vodorovná pozice.</param>
        /// <param name="posY">Svislá pozice.</param>
        /// <returns>Informace o nalezeném prvku.</returns>
        public ElementInfo GetElementInfo(SinglePage page, int posX, int posY)
        {
            elementInfo.Item = LookUpElements(page.Children, page.ChildrenOnPageY, posX, posY, false);
            if (elementInfo.Item == null)
                elementInfo.Item = LookUpElements(page.LargeElements, page.LargeElementsY, posX, posY, true);
            return elementInfo;
        }

        private Element LookUpElements(List<Element> elements, List<int> positions, int posX, int posY, bool considerFlow)
        {
            int repeatedHeight = 0;
            Element found = null;
            for (int i = 0; i < elements.Count; i++)
            {
                Element element = elements[i];
                if ((element.Flag & Element.ElementStatusEnum.IsContainer) == 0)
                {
                    int top = positions[i];
                    if (top < posY && top + element.Height > posY)
                    {
                        int left = element.AbsoluteLeft;
                        if (left < posX && left + element.Width > posX)
                        {
                            elementInfo.OffsetX = posX - left;
                            // A negative top marks an element drawn beneath the repeated headers,
                            // so the offset is measured from the height of the headers stacked so
                            // far.
                            elementInfo.OffsetY = posY - (top < 0 ? repeatedHeight : top);
                            if (elementInfo.OffsetY >= 0)
                                found = element;
                        }
                    }
                }
                else if (considerFlow && (element.Flag & Element.ElementStatusEnum.IsFlowContainer) != 0)
                {
                    // repeated headers of flow containers are drawn on the top of the page
                    FlowContainer flow = element as FlowContainer;
                    if (flow != null && flow.RepeatList != null)
                    {
                        foreach (Element head in flow.RepeatList)
                        {
                            // Repeated headers are stacked from the page top downward, so each
                            // header is tested with the click point shifted by the heights of the
                            // headers above it.
                            Element hit = LookUpRecursiveList(head, posX - head.AbsoluteLeft, posY - repeatedHeight);
                            if (hit != null)
                                return hit;
                            repeatedHeight += head.Height;
                        }
                    }
                }
            }
            return found;
        }

        private Element LookUpRecursiveList(Element element, int posX, int posY)
        {
            Container container = element as Container;
            if (container != null)
            {
                foreach (Element child in container.Children)
                {
                    if (posX >= child.Left && posY >= child.Top && posX < child.Left + child.Width && posY < child.Top + child.Height)
                    {
                        if ((child.Flag & Element.ElementStatusEnum.IsContainer) == 0)
                        {
                            elementInfo.OffsetX = posX - child.Left;
                            elementInfo.OffsetY = posY - child.Top;
                            return child;
                        }
                        return LookUpRecursiveList(child, posX - child.Left, posY - child.Top);
                    }
                }
            }
            return null;
        }
    }



    public class SinglePage
    {
        internal int CurrentTop;
        internal int CurrentTopGap;
        internal int SplitColumn;
        internal int OriginalHeight;
        internal int OriginalWidth;

        // bit flag 0001: one page height loaded from XML file
        // bit flag 0010: one page width loaded from XML file
        public int PageFlag = 0;

        public int BodyHeight;
        public int BodyWidth;

        public int AbsolutePageTop = 0;
        public int PageLeftOffset = 0;

        public List<Element> Children;
        public List<int> ChildrenOnPageY;
        private List<Element> largeElements;

        private List<int> largeElementsY;
        private List<Element> dynamicElements;

        public List<Element> LargeElements { get { return largeElements; } }
        public List<int> LargeElementsY { get { return largeElementsY; } }

        public SinglePage(int top, int width, int height, int pageFlag)
        {
            this.PageFlag = pageFlag;
            AbsolutePageTop = top;
            OriginalWidth = BodyWidth = width;
            OriginalHeight = BodyHeight = height;
            Children = new List<Element>();
            ChildrenOnPageY = new List<int>();
            largeElements = new List<Element>();
            largeElementsY = new List<int>();
        }

        /// <summary>
        /// Zrestartuje stranu.
        /// </summary>
        /// <param name="currentTop"></param>
        /// <param name="bodyWidth">Šířka stránky.</param>
        /// <param name="bodyHeight">Výška stránky.</param>
        internal void Restart(int currentTop, int bodyWidth, int bodyHeight, int pageFlag)
        {
            this.CurrentTop = currentTop;
            CurrentTopGap = 0;
            this.PageFlag = pageFlag;
            OriginalWidth = bodyWidth;
            BodyHeight = OriginalHeight = bodyHeight;
            // SplitColumn packs one byte per restart, holding the large-element count at that
            // moment, with older values shifted left. Only four bytes fit, and a count above 255
            // would spill into the next byte.
            this.SplitColumn = (SplitColumn << 8) | largeElements.Count;
        }

        /// <summary>
        /// Vrací true pokud je celá stránka prázdná.
        /// </summary>
        internal bool IsPageEmpty
        {
            get
            {
                foreach (Element element in this.Children)
                {
                    if ((element.Flag & (Element.ElementStatusEnum.IsContainer | Element.ElementStatusEnum.IsFlowContainer)) == 0)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Přidá prvek do stránky.
        /// </summary>
        /// <param name="element">Prvek pro přidání.</param>
        internal void AddElement(Element element)
        {
            this.Children.Add(element);
            this.ChildrenOnPageY.Add((element.AbsoluteTop - this.CurrentTop) + this.CurrentTopGap); //Type1
        }

        internal bool CheckLargeElement(Element element)
        {
            if (element.AbsoluteTop + element.Height > this.CurrentTop)
            {
                if (element.AbsoluteTop < this.CurrentTop && !largeElements.Contains(element))
                    AddLargeElement(element);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Přidá prvek do stránky.
        /// </summary>
        /// <param name="element">Prvek pro přidání.</param>
        internal void AddLargeElement(Element element)
        {
            this.largeElements.Add(element);
            this.largeElementsY.Add((element.AbsoluteTop - this.CurrentTop) + this.CurrentTopGap); //Type2

            FlowContainer flow = element as FlowContainer;
            if (flow != null && flow.RepeatList != null)
            {
                int correct = 0;
                foreach (Element head in flow.RepeatList)
                    correct += head.Height;

                ResizeByRepeatedElement(element.Parent, correct);
            }
        }

        internal void AddDynamicElement(Element element)
        {
            if (dynamicElements == null)
                dynamicElements = new List<Element>();
            dynamicElements.Add(element);
        }

        private void ResizeByRepeatedElement(Element element, int resize)
        {
            this.CurrentTopGap += resize;
            this.BodyHeight -= resize;
            // resize becomes the offset that turns an absolute top into a page Y. A parent's Y is
            // only ever raised, never lowered.
            resize = this.CurrentTopGap - this.CurrentTop;

            // climb up and recompute height of all containers where this flow element belongs
            // it is good for RepeatWith features !
            for (; element != null; element = element.Parent)
            {
                int index = largeElements.IndexOf(element);
                if (index >= 0)
                {
                    int newPos = element.AbsoluteTop + resize;
                    if (newPos > largeElementsY[index])
                        largeElementsY[index] = newPos;
                }
            }
        }

        public void RecomputeDynamics()
        {
            if (dynamicElements != null)
            {
                foreach (Element element in dynamicElements)
                    (element as TextElement).Recompute();
            }
        }

        /// <summary>
        /// Dopočítá správnou výšku stránky.
        /// </summary>
        internal void FinalSettings()
        {
            if (Children.Count > 0)
            {
                int height = 0;
                // A root element in first place spans the whole body, so it is left out of the
                // height; borders and gaps are left out too.
                for (int i = (Children[0].Flag & Element.ElementStatusEnum.IsRootElement) != 0 ? 1 : 0; i < Children.Count; i++)
                {
                    Element e = Children[i];
                    if ((e.Flag & (Element.ElementStatusEnum.IsBorder | Element.ElementStatusEnum.IsGap)) == 0)
                    { 
                        int newHeight = ChildrenOnPageY[i] + e.Height;
                        if (newHeight > height)
                            height = newHeight;
                    }
                }
                BodyHeight = height;
            }
        }

        /// <summary>
        /// Vrací spodní pozici stránky v celém reportu.
        /// </summary>
        internal int CurrentBottom { get { return CurrentTop + BodyHeight; } }

        /// <summary>
        /// Vrací offset pro vytištění dalšího splitu.
        /// </summary>
        /// <param name="pageColumn">Číslo offsetu, pro který se má četnout další.</param>
        /// <returns>Číslo dalšího sloupce, nebo 0 (nula), pokud žádný další není.</returns>
        public int GetNextPageColumn(int pageColumn)
        {
            int result = 0;
            int folder = SplitColumn;
            for (int i = 0; i < 4; i++)
            {
                // The packed bytes are read lowest first, and the last byte that exceeds
                // pageColumn is returned, which is the oldest such byte. For example, with bytes
                // 5,3 (low to high) and pageColumn 2, the result is 3.
                int check = (byte)folder;
                folder >>= 8;
                if (check > pageColumn)
                    result = check;
            }
            return result;
        }
    }




    public class ElementInfo
    {
        /// <summary>Die Referenz auf den DatenElement-Typ.</summary>
        public Element Item;
        /// <summary>Ein wert.</summary>
        public int OffsetX;
        /// <summary>Ein wert.</summary>
        public int OffsetY;
    }


    internal class PageSpliterEx
    {
        private List<int> pageFold = new List<int>(); // predělávka pro stránky užší než je šířka dokumentu

        /// <summary>
        /// Vrátí stránkovací index pro daný bod
        /// </summary>
        /// <param name="position">Pozice pro kterou budou hledat stránkovací index.</param>
        /// <returns>Index stránky.</returns>
        private int GetPage(int position)
        {
            int page;
            if (!cachePage.TryGetValue(position, out page)) // caching page indexes
            {
                page = pageFold.Count;
                // The loop stops at index 0, so any position left of the second fold maps to page
                // 0.
                while (--page > 0)
                {
                    if (pageFold[page] <= position) break;
                }
                cachePage.Add(position, page); // add to cache
            }
            return page;
        }
        private Dictionary<int, int> cachePage = new Dictionary<int, int>();

        public static List<int> CollectColumnSplitter(SinglePage basicPage)
        {
            // sbírání rozdělovacích čar mezi hodnotami
            HashSet<int> positions = new HashSet<int>();
            for (int i = 0; i < basicPage.Children.Count; i++)
            {
                Element element = basicPage.Children[i];
                int right = element.AbsoluteLeft + element.Width;
                if (!positions.Contains(right))
                    positions.Add(right);
            }
            List<int> order = new List<int>(positions);
            order.Sort();
            return order;
        }

        private void ComputePageBreakers(List<int> positions, int pageWidth)
        {
            int before = 0;
            int prev = 0;
            pageFold.Clear();
            cachePage.Clear();
            pageFold.Add(prev); // začátek je vždy

            foreach (int pos in positions)
            {
                // When the span from the current fold to this right edge is wider than the page, a
                // fold is placed at the previous right edge. With width 100 and edges 60, 120,
                // 170, the folds are 0 and 60.
                if (pos - prev > pageWidth)
                {
                    if (prev != before)
                        pageFold.Add(before);  // definován zalomovací bod 
                    prev = before; // návazné nová začátek
                }
                before = pos;
            }
        }

        private void SplitOnPages(SinglePage basicPage, SinglePage[] pages)
        {
            for (int i = 0; i < basicPage.Children.Count; i++)
            {
                Element element = basicPage.Children[i];
                int left = element.AbsoluteLeft;
                int pageId = GetPage(left);

                SinglePage receiver = pages[pageId];
                // left is the width still free on the receiving page after the element's start.
                // The element is added to each following page until its width fits within the
                // accumulated room.
                left = receiver.BodyWidth - (left + receiver.PageLeftOffset);
                for (; ; )
                {
                    receiver.Children.Add(element);
                    receiver.ChildrenOnPageY.Add(basicPage.ChildrenOnPageY[i]);
                    if (element.Width <= left) break;
                    receiver = pages[++pageId];
                    left += receiver.BodyWidth;
                }
            }
        }

        private void SplitLargeOnPages(SinglePage basicPage, SinglePage[] pages)
        {
            int pageColumn = 0;
            for (int i = 0; i < basicPage.LargeElements.Count; i++)
            {
                if (pageColumn == i)
                {
                    if (i > 0)
                    { // uzavři list last pages
                        for (int k = 0; k < pages.Length; k++)
                        {
                            pages[k].SplitColumn = (pages[k].SplitColumn << 8) | pages[k].LargeElements.Count;
                        }
                    }
                    pageColumn = basicPage.GetNextPageColumn(pageColumn);
                }
                Element element = basicPage.LargeElements[i];
                if (element.IsFlowContainer)
                { // flow containers propagate to all outputs
                    if ((element as FlowContainer).RepeatList != null)
                    {
                        for (int k = 0; k < pages.Length; k++)
                        {
                            pages[k].LargeElements.Add(element);
                            pages[k].LargeElementsY.Add(basicPage.LargeElementsY[i]);
                        }
                    }
                }
                else
                {
                    int pageId = GetPage(element.AbsoluteLeft);
                    pages[pageId].LargeElements.Add(element);
                    pages[pageId].LargeElementsY.Add(basicPage.LargeElementsY[i]);
                }
            }
        }

        internal PageSpliterEx(PageSpliter splitedDoc, int width)
        {
            int lm = splitedDoc.LeftMargin;
            int rm = splitedDoc.RightMargin;

            int newWidth = width - lm - rm;
            splitedDoc.BodyWidth = newWidth;

            // Pages are split only when the target is narrower than the total width, with half the
            // right margin allowed as slack.
            if (width < splitedDoc.TotalWidth - (int)(rm * 0.5))
            {
                int oldCount = splitedDoc.Pages.Count;
                // rozdělování každé stránky
                for (int i = 0; i < oldCount; i++)
                {

                    SinglePage page = splitedDoc.Pages[i];
                    // A page whose width came from its name keeps its layout. It is appended to
                    // the list and survives the RemoveRange that follows.
                    if (page.PageFlag > 1) // předány hodnoty z XML takže není potřeba nic dělat a jenom zůstanou
                    {
                        splitedDoc.Pages.Add(page);
                        continue;
                    }

                    List<int> positions = CollectColumnSplitter(page);
                    ComputePageBreakers(positions, newWidth);

                    // vytvoření nové skupiny stránek
                    SinglePage[] newPages = new SinglePage[pageFold.Count];
                    // A temporary end fold at the total width gives the last page its width, and
                    // it is removed again right after.
                    pageFold.Add(splitedDoc.TotalWidth); // pro nalezení konce poslední stránky
                    for (int k = 0; k < newPages.Length; k++)
                    {
                        int height = page.OriginalHeight < PageSpliter.MAXIMAL_PAGE_SIZE ? page.OriginalHeight : page.BodyHeight;
                        newPages[k] = new SinglePage(splitedDoc.TopMargin, pageFold[k + 1] - pageFold[k], height, pageFlag: 0/*No page flags.*/);
                        newPages[k].AbsolutePageTop = page.AbsolutePageTop; // initial top remember
                        newPages[k].PageLeftOffset = -pageFold[k];
                    }
                    pageFold.RemoveAt(newPages.Length);

                    // rozdělení prvků na jednotlivé stránky
                    SplitOnPages(page, newPages);
                    SplitLargeOnPages(page, newPages);

                    for (int k = 0; k < newPages.Length; k++)
                    {
                        newPages[k].OriginalWidth = newWidth;
                        splitedDoc.Pages.Add(newPages[k]);
                    }
                }
                // smazání stránek
                splitedDoc.Pages.RemoveRange(0, oldCount);
                for (int i = 0; i < splitedDoc.Pages.Count; i++)
                    splitedDoc.Pages[i].FinalSettings();
            }
        }
    }
}
