// Stand-in for the Bugout feedback SDK: feedback is written to the log instead of being sent.
using UnityEngine;

public static class BugoutHelper
{
    public static void feedbackWithMessage(string message)
    {
        Debug.Log("BugoutHelper.feedbackWithMessage " + message);
    }
}
