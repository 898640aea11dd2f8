/*
 * Reads graph and pair files and samples pairs. readSMN adds each valid edge line to both
 * endpoints' neighbour lists, and readUMPs keeps each valid line as an ordered pair. The
 * getRandomPrioriUMPs overloads pick distinct pairs at random by rejection sampling. The second
 * overload also requires both endpoint degrees to reach a threshold, which is lowered until enough
 * pairs qualify.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace ShortestCycle
{
    public class SMN
    {
        /**
         *读取SMN生成neighbor list图
         */
        public static Dictionary<UInt32, List<UInt32>> readSMN(String path,char seperator='\t')
        {

            // Only ids named in some edge become keys, so every key has at least one neighbour. An
            // edge listed twice appears twice in both lists. Example: 1 tab 2 yields {1:[2],
            // 2:[1]}.
            Dictionary<UInt32, List<UInt32>> ls = new Dictionary<uint, List<uint>>();
            StreamReader sr = new StreamReader(path);
            String line = "";
            while ((line = sr.ReadLine()) != null)
            {
                String[] strs = line.Trim().Split(seperator);
                // Lines with other than two fields after splitting, including blank lines, are
                // skipped.
                if (strs.Length != 2)
                {
                    continue;
                }
                String indexA = strs[0].Trim();
                String indexB = strs[1].Trim();

                uint a, b;

                // Ids that are not unsigned 32-bit integers, such as negatives or text, make
                // uint.Parse throw, and the line is dropped.
                try
                {
                    a = uint.Parse(indexA);
                    b = uint.Parse(indexB);
                }
                catch (Exception)
                {
                    continue;
                }
                if (ls.ContainsKey(a))
                {
                    ls[a].Add(b);
                }
                else
                {
                    List<uint> list = new List<uint>();
                    list.Add(b);
                    ls.Add(a, list);
                }

                // A self-loop line a a adds a to its own list twice.
                if (ls.ContainsKey(b))
                {
                    ls[b].Add(a);
                }
                else
                {
                    List<uint> list = new List<uint>();
                    list.Add(a);
                    ls.Add(b, list);
                }
            }
            sr.Close();
            
            return ls;
        }

        /**
         *从文件中读取UMPs
         */
       public static List<UMP> readUMPs(String path)
        {
            // Uses the same line rules as readSMN with a fixed tab separator, but pairs stay
            // ordered and duplicates are kept.
            List<UMP> UMPs = new List<UMP>();
            StreamReader sr = new StreamReader(path);
            String line = "";
            while ((line = sr.ReadLine()) != null)
            {
                String[] strs = line.Trim().Split(new Char[]{'\t'});
                if (strs.Length != 2)
                {
                    continue;
                }
                String indexA = strs[0].Trim();
                String indexB = strs[1].Trim();

                uint a, b;

                try
                {
                    a = uint.Parse(indexA);
                    b = uint.Parse(indexB);
                }
                catch (Exception)
                {
                    continue;
                }
                UMP ump = new UMP();
                ump.A = a;
                ump.B = b;
                UMPs.Add(ump);
            }
            sr.Close();

            return UMPs;
        }

        /**
         *从UMPs中随机选取NumberOfPUMPs个UMP
         */
        public static List<UMP> getRandomPrioriUMPs(List<UMP> UMPs,int NumberOfPUMPs)
        {
            List<UMP> ls = new List<UMP>();
            Random r = new Random();
            // No more UMPs can be picked than there are distinct ones in the list.
            NumberOfPUMPs = Math.Min(NumberOfPUMPs, UMPs.Distinct().Count());
            while (ls.Count < NumberOfPUMPs)
            {
                // NextDouble is below 1, so the index stays below Count.
                int index = (int)(r.NextDouble() * UMPs.Count());
                UMP item = UMPs[index];
                // UMP is a struct, so Contains and Distinct compare A and B by value; a repeat
                // pick is redrawn.
                if (ls.Contains(item))
                {
                    continue;
                }
                ls.Add(item);
                if (ls.Count >= NumberOfPUMPs)
                {
                    break;
                }
            }

            return ls;
        }

        /**
         *从UMPs中随机选取NumberOfPUMPs个UMP
         *UMP的两个节点分别来自a和b的度大于min_deg的节点集合，当UMP内的节点
         *不存在度大于min_deg的节点集合时，自动修改min_deg
         */
        public static List<UMP> getRandomPrioriUMPs(Dictionary<UInt32, List<UInt32>> SMNa, Dictionary<UInt32, List<UInt32>> SMNb, List<UMP> UMPs, int NumberOfPUMPs, int min_deg)
        {
            List<UMP> ls = new List<UMP>();
            // If the request is at least the list size, an empty list is returned.
            float ratio = ((float)NumberOfPUMPs) / ((float)UMPs.Count());
            if (ratio >= 1)
            {
                return ls;
            }
            Random r=new Random();
            NumberOfPUMPs = Math.Min(NumberOfPUMPs, UMPs.Distinct().Count());
            // isInitDeg tells whether at least NumberOfPUMPs distinct UMPs have both ends of degree
            // min_deg or more; until they do, min_deg is lowered by one.
            Func<UMP, bool> hasMinDeg = u => SMNa[u.A].Count >= min_deg && SMNb[u.B].Count >= min_deg;
            bool isInitDeg = UMPs.Distinct().Count(hasMinDeg) >= NumberOfPUMPs;
            while (ls.Count < NumberOfPUMPs)
            {
                // Example: 3 pairs are needed but only 2 have both ends at degree 5 or more.
                // min_deg drops to 4 on the first pass, and so on until 3 qualify; every draw uses
                // the current value.
                if(!isInitDeg) { min_deg--; isInitDeg = UMPs.Distinct().Count(hasMinDeg) >= NumberOfPUMPs; }
                int index = (int)(r.NextDouble()*UMPs.Count());
                UMP item = UMPs[index];
                // Draws are with replacement, and pairs below the threshold are redrawn.
                if (SMNa[item.A].Count < min_deg || SMNb[item.B].Count < min_deg)
                {
                    continue;
                }
                if (ls.Contains(item))
                {
                    continue;
                }
                ls.Add(item);
                if (ls.Count >= NumberOfPUMPs)
                {
                    break;
                }
            }

            return ls;
        }
    }
}
