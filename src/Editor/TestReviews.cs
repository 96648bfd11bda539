/*
 * Logs ReviewSvc scores for critic values: both ends, 0 and 10, plus count random values in [0,
 * 10], or just the inspector target. Gen adds one line per value.
 */
using System;
using System.Linq;
using UnityEngine;
using ValdaNo.Services;

public class TestReviews : MonoBehaviour
{
    public int count;
    public float target;

    [ContextMenu("Test")]
    public void Test()
    {
        string msg = "REVIEWS:\n";
        msg = Gen(msg, 0f);
        msg = Gen(msg, 10f);
        for (int n = 0; n < count; n++)
        {
            float critics = UnityEngine.Random.Range(0f, 10f);
            msg = Gen(msg, critics);
        }
        Debug.Log(msg);
    }

    [ContextMenu("Test 2")]
    public void Test2()
    {
        string msg = "REVIEWS:\n";
        msg = Gen(msg, target);
        Debug.Log(msg);
    }

    string Gen(string msg, float critics)
    {
        var reviews = ReviewSvc.I.GenerateReviewScores(critics);
        // Truncates to one decimal, e.g. 7.38 becomes 73 and then 7.3.
        msg += $" - critics={critics} => {(int)(critics * 10) / 10f}, reviews [ ";
        foreach(var review in reviews)
            msg += review + " ";
        float sum = reviews.Sum();
        // The average always divides by 5, whatever the number of scores.
        msg += $"], avg={sum / 5}\n";
        return msg;
    }
}
