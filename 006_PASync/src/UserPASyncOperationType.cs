/*
 * Kinds of user change that a sync file records.
 */
namespace PASync
{
    public enum UserPASyncOperationType
    {
        Deleted,
        Edited,
        Added
    }
}
