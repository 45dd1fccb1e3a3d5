namespace zalsaRel.Core.AppFlow.Model 
{
    /// <summary>
    /// A visitor type offered on the selection screen, with per-type defaults and flags for
    /// skipping screens.
    /// </summary>
    public class CustomVisitorTypeModel
    {
        /// <summary>
        /// Visitor types are visible unless IsVisible is set to false explicitly.
        /// </summary>
        public CustomVisitorTypeModel() 
        {
            IsVisible = true;
        }

        /// <summary>
        /// Only spaces are replaced in the id. For example, "Day Guest" gives the id "Day_Guest",
        /// while the label and description stay "Day Guest". A null argument throws
        /// NullReferenceException.
        /// </summary>
        public CustomVisitorTypeModel(string visitorType)
            :this()
        {
            Id = visitorType.Replace(" ", "_");
            LabelId = visitorType;
            Description = visitorType;
        }

        public string Id { get; set; }

        public string LabelId { get; set; }

        public string Description {get;set;}

        /// <summary>
        /// Order on the selection screen.
        /// </summary>
        public int SortIndex { get; set; }
        public string DefaultVisitorName { get; set; }
        public string DefaultCompanyName { get; set; }
        /// <summary>
        /// Null means the visitor type has no default host.
        /// </summary>
        public long? DefaultHostId { get; set; }

        /// <summary>
        /// Text that should be printed on the badge
        /// </summary>
        public string BadgeText { get; set; }

        public bool SkipPicture { get; set; }

        /// <summary>When set to true, the visitor info ask would not be asked in the flow for the visitor type</summary>
        public bool SkipVisitorInfo { get; set; }

        /// <summary>When set to true, the meeting details screen would not be shown</summary>
        public bool SkipMeetingDetails { get; set; }

        /// <summary>Anchor property to skip badge screen for kiosk version until 19.9.4</summary>
        public bool SkipBadgePrinting { get; set; }

        /// <summary>Anchor to skip host selection screen</summary>
        public bool SkipHostSelection { get; set; }

        /// <summary>When this property is set to false, the visitor type would be hidden on the visitor type selection screen but would still be available for selection in Event Log report and other reports.</summary>
        public bool IsVisible { get; set; }
    }
}
