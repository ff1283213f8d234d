/*
 * Names of the request actions, written as text in a request's action field.
 */
namespace GalraRel.Protocol_Support
{
    public enum NorvivexRequestActionType
    {
        subscribe,
        perform,
        retrieve,
        update,
        delete
    }
}
