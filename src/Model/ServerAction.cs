/*
 * Names the server requests: visitor screening, two kinds of visitor validation and lookup by
 * picture.
 */
namespace zalsaRel.Core.AppFlow.Model
{
    public enum ServerAction
    {
        ScreenVisitor,
        ValidateVisitorGalvatecTurkey,
        ValidateVisitor,
        FindVisitorByPicture
    }
}
