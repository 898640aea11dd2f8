/*
 * Computes the older per-node cycle statistics, used when the second argument is -old. For each
 * node, statCycle runs a breadth-first search with bfsSMN. It turns every non-tree edge into a
 * cycle through that node and records, for each other node, the shortest such cycle it lies on.
 * Rows are written sorted by node index, followed by a row of weighted averages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace ShortestCycle
{
    partial class Program
    {
        #region Old Branch

        private static void oldMain(string[] args)
        {

            String path = "E:\\sc\\facebook\\facebook.edges";
            if (args.Length < 1)
            {
                PrintLog("Plz enter the edge list.");
                return;
            }
            path = args[0];
            PrintLog("Read graph from: " + path);
            Dictionary<UInt32, List<UInt32>> smn = SMN.readSMN(path, '\t');
            PrintLog("The graph has " + smn.Count + " nodes.");

            List<NodeInfo> nodes = new List<NodeInfo>();
            foreach (UInt32 x in smn.Keys)
            {
                NodeInfo n = statCycle(x, smn);
                nodes.Add(n);
            }

            PrintLog("Stat Overview.");
            NodeInfo total = new NodeInfo();
            StreamWriter sw1 = new StreamWriter(path + ".overview.xls");
            foreach (NodeInfo n in nodes.OrderBy(o => o.NodeIndex))
            {
                
                sw1.WriteLine(n.ToString());
                // Averages are multiplied back by their counts so the totals hold sums. The
                // divisions below then average over all pairs rather than over per-node means:
                // averages 2 over 1 node and 4 over 3 nodes give (2+12)/4 = 3.5.
                total.ReachableNodesCount += n.ReachableNodesCount;
                total.ReachableCycleCount += n.ReachableCycleCount;
                total.AveragePathLength += n.AveragePathLength * n.ReachableNodesCount;
                total.AverageCycleLength += n.AverageCycleLength * n.ReachableCycleCount;
                total.AveragePathWithCycleLength += n.AveragePathWithCycleLength * n.ReachableCycleCount;
                total.Degree += n.Degree;
            }
            // Integer division truncates the mean degree: degrees 3 and 4 give 3.
            total.Degree /= (uint)nodes.Count();
            // These are double divisions, so a zero count gives NaN rather than an exception.
            total.AverageCycleLength /= total.ReachableCycleCount;
            total.AveragePathLength /= total.ReachableNodesCount;
            total.AveragePathWithCycleLength /= total.ReachableCycleCount;
            // AVG is joined to total's NodeIndex of 0 without a tab, so the row begins AVG0. The
            // extra column is the fraction of reachable nodes that lie on no recorded cycle.
            sw1.WriteLine("AVG" + total.ToString() + "\t" + ((double)(total.ReachableNodesCount - total.ReachableCycleCount) / total.ReachableNodesCount));
            sw1.Close();
        }

        /// <summary>
        /// Hop counts are BFS layer minus one. sc_x[z] holds the edge count of the shortest cycle
        /// through x and z that closes over one non-tree edge, or zero when there is none.
        /// </summary>
        private static NodeInfo statCycle(UInt32 x, Dictionary<UInt32, List<UInt32>> smn)
        {


            /*get the number of the nodes in the data*/
            uint max = smn.Keys.Max() + 1;
            uint[] sc_layer;
            uint[] sc_x = new uint[max];
            uint[] sc_parent;

            bfsSMN(x, smn, out sc_parent, out sc_layer);

            NodeInfo n = new NodeInfo();
            foreach (UInt32 one_x in smn.Keys) // one_x means w
            {
                foreach (UInt32 one_y in smn[one_x])
                {
                    /*如果d---e是树边，或者e---d是树边，忽略*/
                    if (sc_parent[one_x] == one_y || sc_parent[one_y] == one_x)
                    {
                        continue;
                    }

                    if (one_x < one_y) // 不是冗余的
                    {
                        // Tree paths from each end of the edge up to x, excluding x. An empty list
                        // means that end is x or was never reached.
                        List<uint> lz1 = getInternalNodes(x, one_x, sc_parent);
                        if (lz1.Count() == 0)
                        {
                            continue;
                        }
                        List<uint> lz2 = getInternalNodes(x, one_y, sc_parent);
                        if (lz2.Count() == 0)
                        {
                            continue;
                        }
                        // A shared node means the two tree paths merge below x, so joining them
                        // would not give a simple cycle through x.
                        if (lz1.Intersect(lz2).Count() > 0)
                        {
                            continue;
                        }
                        lz1.AddRange(lz2);
                        // The edge count equals the node count of both paths plus x. For x with
                        // children a and b and an edge a-b: lz1=[a], lz2=[b], len 3.
                        uint len = (uint)(lz1.Count() + 1);
                        foreach (uint z in lz1)
                        {
                            // Each node on the cycle keeps the smallest length seen over all
                            // non-tree edges.
                            if (sc_x[z] == 0 || sc_x[z] > len)
                            {
                                sc_x[z] = len;
                            }
                        }
                    }

                }
            }

            foreach (UInt32 one_x in smn.Keys) // one_x means y
            {
                if (x == one_x)
                {
                    continue;
                }
                if (sc_layer[one_x] != 0)
                {
                    n.ReachableNodesCount += 1;
                    // x has layer 1, so layer minus one is the hop count; layer 0 means the node
                    // was not reached.
                    n.AveragePathLength += sc_layer[one_x] - 1;
                }
                if (sc_x[one_x] != 0)
                {
                    n.ReachableCycleCount += 1;
                    n.AverageCycleLength += sc_x[one_x];
                    n.AveragePathWithCycleLength += sc_layer[one_x] - 1;
                }

            }
            n.AveragePathLength = n.ReachableNodesCount == 0 ? 0 : n.AveragePathLength / n.ReachableNodesCount;
            n.AverageCycleLength = n.ReachableCycleCount == 0 ? 0 : n.AverageCycleLength / n.ReachableCycleCount;
            n.AveragePathWithCycleLength = n.ReachableCycleCount == 0 ? 0 : n.AveragePathWithCycleLength / n.ReachableCycleCount;
            n.Degree = (uint)smn[x].Count();
            n.NodeIndex = x;

            return n;

        }

        private static List<uint> getInternalNodes(uint x, uint y, uint[] sc_parent)
        {
            List<uint> z = new List<uint>();
            // bfsSMN sizes sc_parent by the largest key plus one and stores that same value as the
            // no-parent mark, so max here equals the sentinel.
            uint max = (uint)sc_parent.Count();
            // Stops at x or at the sentinel parent, max, which marks the end of the chain; x
            // itself is never added. A chain that ends at the sentinel never reached x, so no
            // nodes are returned for it.
            uint t = y;
            for (; t < max && t != x; t = sc_parent[t])
            {
                z.Add(t);
            }
            return t == x ? z : new List<uint>();
        }
        /**
         *在已知x层数的情况下对所有点进行广度优先搜索，赋到达层数值
         */
        private static void bfsSMN(UInt32 x, Dictionary<UInt32, List<UInt32>> smn, out UInt32[] sc_parent, out UInt32[] sc_layer)
        {
            /*get the number of the nodes in the data*/
            UInt32 max = smn.Keys.Max() + 1;
            sc_layer = new UInt32[max];
            sc_parent = new UInt32[max];

            for (int i = 0; i < max; i++)
            {
                sc_layer[i] = 0;
                sc_parent[i] = max;
            }
            // A node with no neighbours keeps layer 0, so nothing counts as reachable from it.
            if (smn[x].Count < 1)
            {
                return;
            }
            // x is layer 1 and its neighbours are layer 2 with parent x, so every edge at x is a
            // tree edge.
            sc_layer[x] = 1;
            foreach (UInt32 y in smn[x])
            {
                sc_parent[y] = x;
                sc_layer[y] = 2;
            }

            List<UInt32> nodes = new List<uint>();
            List<UInt32> nodes1 = new List<uint>();
            nodes.AddRange(smn[x]);
            UInt32 next_layer = 2;
            // nodes is the current frontier and nodes1 collects the next one. The loop ends when a
            // level adds no new node.
            while (true)
            {
                if (nodes.Count == 0)
                {
                    return;
                }
                nodes1.Clear();

                foreach (UInt32 w in nodes)
                {
                    foreach (UInt32 z in smn[w])
                    {
                        // A nonzero layer marks a node as visited, so each node keeps the first
                        // parent found at its smallest depth.
                        if (sc_layer[z] > 0)
                        {
                            continue;
                        }
                        sc_layer[z] = next_layer + 1;
                        nodes1.Add(z);
                        sc_parent[z] = w;
                    }
                }
                nodes.Clear();
                nodes.AddRange(nodes1);
                next_layer++;
            }
        }

        #endregion
    }
}
