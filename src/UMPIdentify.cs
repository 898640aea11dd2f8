/*
 * UMP is a pair of node ids; when sampling, A is looked up in the first graph and B in the second.
 * IdenResult collects counts and run time and formats them as text.
 */
using System;

namespace ShortestCycle
{
    public struct UMP
    {
        public UInt32 A;
        public UInt32 B;
    }
    public class IdenResult
    {
        public Int32 iPUMPs=0;
        public Int32 iTotalUMPs = 0;
        public Int32 iTotalIdenUMPs = 0;
        public Int32 iCorrectIdenUMPs = 0;
        public TimeSpan tsRunning = new TimeSpan();

        /**
         *将结果转为字符串
         */
        public override string ToString()
        {
            return "Total UMPs: " + iTotalUMPs + "\r\nPriori UMPs: " + iPUMPs + "\r\nTotal Identified UMPs: " + iTotalIdenUMPs + "\r\nCorrect Identified UMPs: " + iCorrectIdenUMPs + "\r\nElasped Time: " + tsRunning.TotalSeconds;
        }

        /**
         *将结果导出为TSV格式导出
         */
        public String GetStringWithSpan()
        {
            // The rates are double divisions, so a zero denominator gives NaN or infinity. f is
            // the harmonic mean of pr and o: 0.5 and 1 give 0.667.
            Double pp = ((Double)iPUMPs) / iTotalUMPs;
            Double pr =((Double)iCorrectIdenUMPs)/(iTotalUMPs-iPUMPs);
            Double o = ((Double)iCorrectIdenUMPs) / iTotalIdenUMPs;
            Double f = 2 * pr * o / (pr + o);
            return iTotalUMPs + "\t" + iPUMPs + "\t" + Math.Round(pp,3) + "\t" + iTotalIdenUMPs + "\t" + iCorrectIdenUMPs + "\t" + tsRunning.TotalSeconds + "\t" + Math.Round(pr,3) + "\t" + Math.Round(o,3) + "\t" + Math.Round(f,3);
        }
    }
}
