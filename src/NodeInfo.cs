/*
 * Holds one node's reach and cycle statistics and prints them as a single tab-separated row.
 */
using System;

namespace ShortestCycle
{
    class NodeInfo
    {
        public UInt32 NodeIndex=0;
        public UInt32 Degree = 0;
        public UInt32 ReachableNodesCount=0;
        public double AveragePathLength=0;
        public UInt32 ReachableCycleCount=0;
        public double AverageCycleLength=0;
        public double AveragePathWithCycleLength = 0;

        public new String ToString()
        {
            // The last two columns are the reachable nodes not on a cycle and AverageCycleLength
            // over AveragePathWithCycleLength. Both are doubles, so that ratio is NaN or infinity
            // when the latter is zero.
            return NodeIndex + "\t" + Degree + "\t" + ReachableNodesCount + "\t" + AveragePathLength + "\t" + ReachableCycleCount + "\t" + AveragePathWithCycleLength + "\t" + AverageCycleLength + "\t" +(ReachableNodesCount-ReachableCycleCount) +"\t"+ AverageCycleLength / AveragePathWithCycleLength;
        }


    }
}
