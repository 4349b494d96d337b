namespace CyraVex.Rdl.Render
{
    /// <summary>The action of a text box or image: a bookmark link, a URL or a drillthrough.</summary>
    public class ActionElement
    {
        public enum ActionLinkEnum
        {
            Id = 0,
            Url = 1,
            HyperLink = Url,
            Action = 2
        }

        public ActionLinkEnum LinkType;
        public string Value;

        public ActionElement(ActionLinkEnum linkType, string value)
        {
            LinkType = linkType;
            Value = value;
        }
    }
}
