/*
 * Kinds of input control a field can be shown with.
 */
namespace zalsaRel.Core.AppFlow.Model
{
	public enum ControlType
	{
		TextBox,
		DatePicker,
		NationalityPicker,
		CountryPicker,
		DropdownList,
		TimePicker,
		CountryPickerIso,
		CountryPickerUsTop
	}
}
