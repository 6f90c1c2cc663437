using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CommandoX.Tests
{
    /// <summary>
    /// Base of every test: a fresh stand-in engine and a save folder of the test's own.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string SaveFolder;

        protected EngineTest()
        {
            SaveFolder = Path.Combine(Path.GetTempPath(), "commandox-tests", Guid.NewGuid().ToString("N"));
            Engine.Reset();
            Application.persistentDataPath = SaveFolder;
        }

        /// <summary>A fresh engine on the same save folder, as the next start of the game.</summary>
        protected void Restart()
        {
            Engine.Reset();
            Application.persistentDataPath = SaveFolder;
        }

        public void Dispose()
        {
            Engine.Reset();
            IAPManager.TestPurchasesSucceed = false;
            if (Directory.Exists(SaveFolder))
            {
                Directory.Delete(SaveFolder, true);
            }
        }
    }
}
