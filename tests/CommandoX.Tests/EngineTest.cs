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

        /// <summary>A new child of the parent holding a T, as a scene holds the parts of a script.</summary>
        internal static T Child<T>(Component parent) where T : Component
        {
            var child = new GameObject(typeof(T).Name, typeof(RectTransform));
            child.transform.SetParent(parent?.transform, false);
            return child.AddComponent<T>();
        }

        /// <summary>Count children of the parent, each holding a T, for a serialized array.</summary>
        internal static T[] Children<T>(Component parent, int count) where T : Component
        {
            var array = new T[count];
            for (int i = 0; i < count; i++)
            {
                array[i] = Child<T>(parent);
            }
            return array;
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
