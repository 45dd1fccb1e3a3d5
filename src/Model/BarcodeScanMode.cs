/*
 * Sets what a BarcodeScanScreen scans for; four modes are used above.
 */
namespace zalsaRel.Core.AppFlow.Model
{
	public enum BarcodeScanMode
	{
		All,
		PreRegistration,
		ReturningVisitor,
		SignOut,
		VaccineCertificate
	}
}
