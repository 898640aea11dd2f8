/*
 * Checks SMN's edge-list reader, its two random pair samplers and IdenResult's text output.
 * Samplers that might keep drawing forever run through Draw, which fails the test after ten
 * seconds. The equality and set comparisons rely on two UMPs with the same A and B being equal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace ShortestCycle.Tests
{
    public class SMNTests
    {
        private static UMP Pair(uint a, uint b)
        {
            return new UMP { A = a, B = b };
        }

        // Runs a draw on its own task so that a loop that never ends fails the test.
        private static List<UMP> Draw(Func<List<UMP>> draw)
        {
            Task<List<UMP>> task = Task.Run(draw);
            // A timed-out task is not cancelled; it keeps running in the background while the test
            // fails.
            Assert.True(task.Wait(TimeSpan.FromSeconds(10)), "the draw did not end");
            return task.Result;
        }

        [Fact]
        public void ReadUMPsKeepsOrderAndSkipsBadLines()
        {
            string path = Path.GetTempFileName();
            // Kept lines are "3 4" and "7 1". Lines are skipped for three fields, a non-number, a
            // negative value that cannot be a uint, or being empty.
            File.WriteAllText(path, "3\t4\n1\t2\t5\nx\t1\n-1\t2\n\n7\t1\n");
            Assert.Equal(new List<UMP> { Pair(3, 4), Pair(7, 1) }, SMN.readUMPs(path));
        }

        [Fact]
        public void RandomPrioriUMPsAreDistinctPairsOfTheList()
        {
            List<UMP> umps = new List<UMP> { Pair(1, 2), Pair(1, 2), Pair(3, 4), Pair(5, 6) };
            List<UMP> picked = SMN.getRandomPrioriUMPs(umps, 3);
            Assert.Equal(3, picked.Count);
            // Four entries hold only three distinct pairs, so three picks whose set matches the
            // input are those three pairs once each.
            Assert.Equal(new HashSet<UMP>(umps), new HashSet<UMP>(picked));
            // Asking for more than the distinct pairs gives each of them once.
            List<UMP> all = Draw(() => SMN.getRandomPrioriUMPs(umps, 5));
            Assert.Equal(3, all.Count);
            Assert.Equal(new HashSet<UMP>(umps), new HashSet<UMP>(all));
        }

        [Fact]
        public void RandomPrioriUMPsWithDegreeKeepOnlyPairsOfWellConnectedNodes()
        {
            Dictionary<uint, List<uint>> a = new Dictionary<uint, List<uint>>
            {
                { 1, new List<uint> { 2, 3 } }, { 2, new List<uint> { 1 } }, { 3, new List<uint> { 1 } }
            };
            // Degrees are 1→2, 2→1, 3→1 in a and 7→2, 8→2, 9→1 in b.
            Dictionary<uint, List<uint>> b = new Dictionary<uint, List<uint>>
            {
                { 7, new List<uint> { 8, 9 } }, { 8, new List<uint> { 7, 9 } }, { 9, new List<uint> { 7 } }
            };
            // With degree at least 2 on both ends, only (1,7) and (1,8) qualify: (2,8) fails on
            // node 2 and (1,9) on node 9.
            List<UMP> umps = new List<UMP> { Pair(1, 7), Pair(2, 8), Pair(1, 9), Pair(1, 8) };

            List<UMP> picked = SMN.getRandomPrioriUMPs(a, b, umps, 2, 2);
            Assert.Equal(new HashSet<UMP> { Pair(1, 7), Pair(1, 8) }, new HashSet<UMP>(picked));
            // Asking for as many pairs as the list holds must give an empty list, not a lowered
            // threshold as in the request for three below.
            Assert.Empty(SMN.getRandomPrioriUMPs(a, b, umps, 4, 2));
            // Only two pairs have both ends of degree 2, so min_deg is lowered to take a third.
            List<UMP> lowered = Draw(() => SMN.getRandomPrioriUMPs(a, b, umps, 3, 2));
            Assert.Equal(3, new HashSet<UMP>(lowered).Count);
            Assert.Subset(new HashSet<UMP>(umps), new HashSet<UMP>(lowered));
            // Repeated pairs count once, so three draws from two distinct pairs give those two.
            List<UMP> repeated = new List<UMP> { Pair(1, 7), Pair(1, 7), Pair(1, 7), Pair(1, 8) };
            Assert.Equal(new HashSet<UMP> { Pair(1, 7), Pair(1, 8) }, new HashSet<UMP>(Draw(() => SMN.getRandomPrioriUMPs(a, b, repeated, 3, 2))));
        }

        [Fact]
        public void IdenResultFormatsCountsAndRates()
        {
            IdenResult r = new IdenResult
            {
                iTotalUMPs = 10, iPUMPs = 2, iTotalIdenUMPs = 4, iCorrectIdenUMPs = 2, tsRunning = TimeSpan.FromSeconds(1.5)
            };
            Assert.Equal("10\t2\t0.2\t4\t2\t1.5\t0.25\t0.5\t0.333", r.GetStringWithSpan());
            // The expected text uses "\r\n" separators and the exact label spellings, "Elasped"
            // included.
            Assert.Equal("Total UMPs: 10\r\nPriori UMPs: 2\r\nTotal Identified UMPs: 4\r\nCorrect Identified UMPs: 2\r\nElasped Time: 1.5", r.ToString());
        }
    }
}
