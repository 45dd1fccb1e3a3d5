/*
 * Names flow triggers, from next and previous step to sign-out, reset, changes to visitor details,
 * picture or type, and finish.
 */
namespace zalsaRel.Core.AppFlow.Model
{
    public enum TriggerType
    {
        NextStep,
        PrevStep,
        SignOut,
        Reset,
        Settings,
        BarcodeScan,
        ReturningVisitorSearch,
        HostNotFound,
        SelectAnotherHost,
        ChangeVisitorDetails,
        ChangePicture,
        ChangeVisitorType,
        Finish
    }
}
