/*
 * A flags enum whose members are distinct powers of two, so they combine bitwise; for example, 2 |
 * 16 = 18.
 */
using System;

namespace zalsaRel.Core.AppFlow
{
	[Flags]
	public enum SignInFlowFeature : int
	{
		None = 0,
		TouchlessExperience = 1,
		PhotoInstructions = 2,
		LorvivelWebViewTemp = 4,
		LateValidation = 8,
		VaccinationQuestion = 16,
		DoubleValidation = 32,
		VaccinationQrScan = 64
	}
}
