/*
 * Big amounts are stored as a list of base-1000 groups, where list index n holds group n and
 * DIGIT_TYPE values name groups 1 to 15. calcPlus and calcMinus change one group by an amount
 * under 1000 and recurse upward to carry or borrow. Both may grow the list, and calcMinus also
 * trims empty top groups. displayMoney shows the top group, one decimal from the group below and a
 * letter suffix.
 */
using System;
using System.Collections.Generic;

public class NumberCalc
{
    public enum DIGIT_TYPE : int {
        a = 1,
        b = 2,
        c = 3,
        d = 4,
        e = 5,
        f = 6,
        g = 7,
        h = 8,
        i = 9,
        j = 10,
        k = 11,
        l = 12,
        m = 13,
        n = 14,
        o = 15
    }

    public NumberCalc()
    {
    }
    
    /// <summary>is the amount an integer less than 1000.</summary>
    public static List<int> calcPlus(List<int> userMoney, DIGIT_TYPE digitType, int amount)
    {
        int digitIdx = (int)digitType;
        int resultMoney = 0;
        
        // The list is padded with zeros up to digitIdx, so the index write below is valid. Through
        // the ref parameter, a null list is also replaced by a new one.
        int currentMoney = getCurrentDigitMoney(ref userMoney, digitIdx);

        resultMoney = currentMoney + amount;
        // Example: group 1 at 950 plus 75 gives 1025, so group 1 becomes 25 and 1 is carried into
        // group 2.
        if (resultMoney >= 1000)
        {
            userMoney[digitIdx] = resultMoney % 1000;

            DIGIT_TYPE tempDigitType = (DIGIT_TYPE)(digitIdx + 1);
            
            userMoney = calcPlus(userMoney, tempDigitType, resultMoney / 1000);
        }
        else
        {
            userMoney[digitIdx] = resultMoney;
        }

        return userMoney;
    }

    // the amount is an integer less than 1,000.
    public static List<int> calcMinus(List<int> userMoney, DIGIT_TYPE digitType, int amount)
    {
        int digitIdx = (int)digitType;
        int resultMoney = 0;
        
        // A borrow recurses into the next group, which is padded to zero if absent.
        int currentMoney = getCurrentDigitMoney(ref userMoney, digitIdx);

        resultMoney = currentMoney - amount;
        // Example: group 1 at 20 minus 50 gives -30, so group 1 becomes 970 and 1 is subtracted
        // from group 2.
        if (resultMoney < 0)
        {
            userMoney[digitIdx] = 1000 + resultMoney;

            DIGIT_TYPE tempDigitType = (DIGIT_TYPE)(digitIdx + 1);

            userMoney = calcMinus(userMoney, tempDigitType, 1);
        }
        else
        {
            userMoney[digitIdx] = resultMoney;
            // Once no borrow is needed, zero groups at the top are removed so the last element is
            // the highest nonzero group. At least one element always remains.
            while (userMoney.Count > 1 && userMoney[userMoney.Count - 1] == 0)
            {
                userMoney.RemoveAt(userMoney.Count - 1);
            }
        }

        return userMoney;
    }

    public static string displayMoney(List<int> userMoney)
    {
        if (userMoney == null)
        {
            return string.Empty;
        }

        // The last element is taken as the highest group, so an empty list would throw here.
        int one = userMoney[userMoney.Count - 1];
        int point = 0;
        // Example: [0, 500, 234, 7] has Count 4, giving suffix "d", one=7 and two=234, so point=2
        // and the result is "7.2d". A single group prints as a plain number.
        string flagUnit = ((DIGIT_TYPE)userMoney.Count).ToString();//default "a"

        if (userMoney.Count > 1)
        {
            int two = userMoney[userMoney.Count - 2];
            if (two / 100 > 0)
            {
                point = two / 100;
            }
            else
            {
                point = 0;
            }

            return string.Format("{0:D}.{1:D}{2}", one, point, flagUnit);
        }
        else
        {
            return string.Format("{0:D}", one);
        }
    }

    /// <summary>
    /// Returns 0 for a group not yet present, after padding the list so that index exists.
    /// </summary>
    private static int getCurrentDigitMoney(ref List<int> userMoney, int digitIdx)
    {
        if (userMoney == null)
        {
            userMoney = new List<int>();
        }

        int currentMoney = 0;

        if (userMoney.Count > digitIdx)
        {
            currentMoney = userMoney[digitIdx];
        }
        else
        {
            while (userMoney.Count <= digitIdx) {
                userMoney.Add(0);
            }
        }
        
        return currentMoney;
    }
}
