/*
 * Describes one configurable field on a screen: its label, whether it is visible and required, its
 * order, the control used to show it, optional pick-list choices and validation settings.
 */
using System.Collections.Generic;

namespace zalsaRel.Core.AppFlow.Model
{
    public class ScreenData
    {
        public int Id { get; set; }
        public int CustomerId { get; set; }
        public int? SiteId { get; set; }
        public string FieldId { get; set; }
        public string ScreenId { get; set; }
        public string LabelText { get; set; }
        public bool IsVisible { get; set; }
        public bool IsRequired { get; set; }
        public string LabelId { get; set; }
        /// <summary>
        /// Stored as a byte, so sort positions range from 0 to 255.
        /// </summary>
        public byte SortIndex { get; set; }
        public Dictionary<string, string> PickListValues { get; set; }
        public string[] ApplicableVisitorTypes { get; set; }
        public string ValidationExpression { get; set; }
        public string ValidationLabel { get; set; }
        public ControlType ControlType { get; set; }
    }
}
