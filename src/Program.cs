/*
 * For every node w, computes hop distances to all other nodes and, for each node y, the length of
 * a second w-to-y path that avoids the tree path found first; together the two paths form a cycle
 * through w and y. statShortestCycle runs one full search from w with bfsSMN, then one restricted
 * search per other node, in parallel. Main writes a per-pair file for each w and then an overview
 * of per-node totals and averages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;

namespace ShortestCycle
{
    partial class Program
    {


        private static void PrintLog(String msg)
        {
            Console.WriteLine(DateTime.Now.ToShortTimeString() + "\t" + msg);

        }
        static void Main(string[] args)
        {
            
            String path = "E:\\sc\\facebook\\facebook.edges";
            if (args.Length < 1)
            {
                PrintLog("Plz enter the edge list.");
                PrintLog("The command should be: ShortestCycle.exe [edge_list_file] [-old]");
                return;
            }
            // -old must be exactly the second argument; oldMain reads the path from args[0]
            // itself.
            if (args.Length > 1 && args[1] == "-old")
            {
                oldMain(args);
                return;
            }
            path = args[0];
            PrintLog("Read graph from: " + path);
            Dictionary<UInt32, List<UInt32>> smn = SMN.readSMN(path, '\t');
            PrintLog("The graph has "+smn.Count+" nodes.");

            /*get the number of the nodes in the data*/
            UInt32 keys_max = smn.Keys.Max() + 1;

            // Per-node totals are indexed by node id and sized by the largest id plus one. Only
            // keys of smn are written to the overview.
            ulong[] total_dist_in_scc = new ulong[keys_max];
            UInt32[] n_reachable_scc_node = new UInt32[keys_max];
            ulong[] total_scc_cln = new ulong[keys_max];
            ulong[] total_dist = new ulong[keys_max];
            UInt32[] n_reachable_node = new UInt32[keys_max];
            UInt32[] sc_x;
            UInt32[] sc_layer_z;

            foreach (UInt32 w in smn.Keys)
            {
                PrintLog("Process node: " + w);
                // sc_layer_z[y] is distance plus one (0 if unreached). sc_x[y] is the alternative
                // path length plus one (0 if there is none).
                statShortestCycle(w, smn, out sc_layer_z, out sc_x);
                ulong total_dist_in = 0;
                ulong total_dist_out = 0;
                ulong total_scc_cycle = 0;
                UInt32 n_reachable_n = 0;
                UInt32 n_reachable_in = 0;
                StreamWriter sw = new StreamWriter(path + "." + w + ".xls");
                foreach (UInt32 y in smn.Keys)
                {
                    if (w == y)
                    {
                        continue;
                    }
                    UInt32 path_length = 0;
                    if (sc_layer_z[y] != 0)
                    {
                        path_length = sc_layer_z[y] - 1;
                        n_reachable_n++;
                        total_dist_out += path_length;
                    }
                    UInt32 second_shortest_cycle = 0;

                    if (sc_x[y] != 0)
                    {
                        // In triangle w-a-b with y=a, the search avoiding a reaches b at layer 2,
                        // so sc_x[a] is 3. The alternative path w-b-a has length 2, and with
                        // distance 1 the cycle has 3 edges.
                        second_shortest_cycle = sc_x[y] - 1;
                        n_reachable_in++;
                        total_dist_in += second_shortest_cycle;
                        // Distance is summed only for nodes that have an alternative path, so this
                        // total pairs with n_reachable_in, not n_reachable_n.
                        total_scc_cycle += path_length;
                    }
                    sw.WriteLine(w + "\t" + y + "\t" + path_length + "\t" + second_shortest_cycle);
                }
                sw.Close();
                total_dist[w] = total_dist_out;
                n_reachable_scc_node[w] = n_reachable_in;
                total_dist_in_scc[w] = total_dist_in;
                total_scc_cln[w] = total_scc_cycle;
                n_reachable_node[w] = n_reachable_n;

            }
            PrintLog("Stat Overview.");
            StreamWriter sw1 = new StreamWriter(path + ".overview.xls");
            foreach (UInt32 w in smn.Keys)
            {
                double awspl = 0;
                double cyclelen = 0;
                double cwplovercyclelen = 0;

                if (n_reachable_node[w] != 0)
                    awspl = ((double)total_dist[w] / n_reachable_node[w]);
                if (n_reachable_scc_node[w] != 0)
                {
                    cyclelen = ((double)total_dist_in_scc[w] / n_reachable_scc_node[w]);
                    // cwplovercyclelen is the mean distance to nodes that have an alternative
                    // path. Both averages stay 0 when there are none.
                    cwplovercyclelen = (double)total_scc_cln[w] / n_reachable_scc_node[w];
                }
                sw1.WriteLine(w + "\t" + total_dist[w] + "\t" + n_reachable_node[w] + "\t" + awspl + "\t" + total_dist_in_scc[w] + "\t" + total_scc_cln[w] + "\t" + n_reachable_scc_node[w] + "\t" + cyclelen + "\t" + cwplovercyclelen);
            }

            sw1.Close();
	}

        /// <summary>
        /// sc_x1[w] gets, for each node w reached from x, the shortest path from x to a neighbour
        /// of w that avoids x's tree path to w, plus two. The returned layers come from the
        /// unrestricted search.
        /// </summary>
        private static void statShortestCycle(UInt32 x,Dictionary<UInt32,List<UInt32>> smn,out UInt32[] sc_layer1,out UInt32[] sc_x1)
        {
            UInt32[] sc_layer;
            UInt32[] sc_x;
            UInt32[] sc_parent;

            /*get the number of the nodes in the data*/
            UInt32 max = smn.Keys.Max() + 1;
            sc_x = new UInt32[max];

            bfsSMN(x, smn, out sc_parent, out sc_layer, new List<UInt32>());

            // Each iteration runs its own restricted search into fresh arrays and reads the shared
            // sc_layer and sc_parent without changing them. It writes only sc_x[one_x].
            Parallel.ForEach(smn.Keys, one_x => // one_x means w
            {
                #region void bsf out
               /*bsf from w,get which distance*/
                if (one_x == x)
                {
                    return;
                }

                if (sc_layer[one_x] < 2)// cannot be reached in one step from x,there is no cycle with x to w.
                {
                    return;
                }
                uint one_x_layer = sc_layer[one_x];
                
                uint[] sc_parent_y;
                uint[] sc_layer_y;
                // internalNode holds the tree path from x to one_x, excluding x. Slot i gets the
                // node at layer i+2, so one_x at layer L goes in slot L-2.
                uint[] internalNode = new UInt32[one_x_layer -1];
                internalNode[one_x_layer - 2] = one_x;

                /*get the inner node*/
                for (UInt32 t1 = one_x; sc_layer[t1] > 2; )
                {
                    UInt32 t2 = sc_parent[t1];
                    internalNode[sc_layer[t1] - 3] = t2; // sc_layer is equal to i
                    t1 = t2;
                }
                #endregion

                List<UInt32> exNodes = new List<uint>();
                exNodes.AddRange(internalNode);
                // Searching from x with the path nodes removed finds routes that share no node
                // with the tree path except x.
                bfsSMN(x, smn, out sc_parent_y, out sc_layer_y, exNodes);

                foreach (UInt32 one_y in smn[one_x]) // 找x到y的最短距离。1-100-99-98,1-100-99-98-97+98-1
                {
                    if (one_y == x)
                    {
                        continue;
                    }
                    if (sc_layer_y[one_y] < 2)// 1-100-99-98,只能-97+98-1。1-100,则，1-100+(100-1)。
                    {
                        continue;
                    }
                    // The stored value is layer plus one, so this test also replaces on a tie. The
                    // minimum over all neighbours is kept either way.
                    if (sc_x[one_x] == 0 || (sc_layer_y[one_y] < sc_x[one_x]))
                    {
                        sc_x[one_x] = sc_layer_y[one_y]+1;
                    }
                }
            });
            sc_layer1 = sc_layer;
            sc_x1 = sc_x;
        }

        /**
         *在已知x层数的情况下对所有点进行广度优先搜索，赋到达层数值
         */
        private static void bfsSMN(UInt32 x, Dictionary<UInt32, List<UInt32>> smn, out UInt32[] sc_parent, out UInt32[] sc_layer, List<UInt32> exNodes)
        {
            /*get the number of the nodes in the data*/
            UInt32 max = smn.Keys.Max() + 1;
            // Same level-by-level search as the older bfsSMN, but nodes in exNodes are never
            // labelled or expanded; an empty list gives the full search.
            sc_layer = new UInt32[max];
            sc_parent = new UInt32[max];

            for (int i = 0; i < max; i++)
            {
                sc_layer[i] = 0;
                sc_parent[i] = max;
            }
            if (smn[x].Count < 1)
            {
                return;
            }
            sc_layer[x] = 1;
            foreach (UInt32 y in smn[x])
            {
                if (exNodes.Contains(y))
                {
                    continue;
                }
                sc_parent[y] = x;
                sc_layer[y] = 2;
            }

            List<UInt32> nodes = new List<uint>();
            List<UInt32> nodes1 = new List<uint>();
            nodes.AddRange(smn[x]);
            UInt32 next_layer = 2;
            while (true)
            {
                if (nodes.Count == 0)
                {
                    return;
                }
                nodes1.Clear();

                foreach (UInt32 w in nodes)
                {
                    if (exNodes.Contains(w))
                    {
                        continue;
                    }
                    foreach (UInt32 z in smn[w])
                    {
                        if (sc_layer[z] > 0 || exNodes.Contains(z))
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






    }
}
