/*
 * Defines two internal values, Initialize and Expired, for an update's reason.
 */
namespace App
{
    internal enum UpdateReason {
        Initialize,
        Expired
    }
}
