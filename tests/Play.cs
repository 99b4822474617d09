using System;
using System.Collections.Generic;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A started game on a fresh data folder, with what it printed.</summary>
    public sealed class Play
    {
        public readonly GameHost Host;
        public readonly List<string> Lines = new List<string>();
        public readonly string Data;

        public Play(string data = null, int seed = 1)
        {
            Data = data ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Host = new GameHost(Lines.Add);
            Host.Start(Data, seed);
        }

        /// <summary>The same data folder started again, as a second launch of the app.</summary>
        public Play Restart() { return new Play(Data); }
    }
}
