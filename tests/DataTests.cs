/*
 * Loads the shipped data folder through DataSvc in the game's own order, then reads values back
 * through DB, LocSvc and the audience ruleset. LoadData resets Engine, DB and World first, so each
 * test starts from the same fresh load. The Engine collection keeps these tests from running in
 * parallel with other tests in that collection.
 */
using UnityEngine;
using ValdaNo.Data;
using ValdaNo.Rules;
using ValdaNo.Services;
using WelraNix.FileLoader;
using Xunit;

namespace ValdaNo.Tests
{
    [Collection("Engine")]
    public class DataTests
    {
        // DataSvc's own path over the shipped data/ folder, as the boot and a new game run it.
        static void LoadData()
        {
            Engine.Reset();
            DB.Reset();
            World.Reset();
            World.I.industryId = "hollywood";
            var services = new GameObject("Services");
            var data = services.AddComponent<DataSvc>();
            data.source = (FileLibrary)ValdaNo.Host.Program.DataLibrary();
            services.AddComponent<LocSvc>();
            data.Init();
            Assert.True(Await(data.BootstrapAsync()));
            Assert.True(Await(data.LoadSharedAsync()));
            Assert.True(Await(data.LoadIndustryAsync()));
        }

        /// <summary>
        /// Pumps the engine until the operation completes, with 100 as the limit; the assertion
        /// fails if it is reached, and GetResult rethrows any exception from the load.
        /// </summary>
        static bool Await(Awaitable<bool> operation)
        {
            Assert.True(Engine.RunUntil(() => operation.IsCompleted, 100));
            return operation.GetAwaiter().GetResult();
        }

        [Fact]
        public void DataFilesAreReadBackThroughDbAndLocSvc()
        {
            LoadData();

            Assert.Equal(1000000, (int)DB.difficulties["normal"]["seed-money"]);
            Assert.Equal("loan-local", (string)DB.difficulties["normal"]["start-loan"]);
            Assert.True(DB.settings.Contains("default-industry"));

            LocSvc.I.currentCode = "en";
            Assert.Equal("A modest loan from the local bank.", LocSvc.I.Get("Difficulty.normal.Desc"));
            // With fr current, a key in the French table comes back translated,
            // Difficulty.easy.Desc comes back in English, and an unknown key comes back as the key
            // itself.
            LocSvc.I.currentCode = "fr";
            Assert.Equal("Un prêt modeste de la banque locale.", LocSvc.I.Get("Difficulty.normal.Desc"));
            Assert.Equal("A generous family loan for a relaxed career.", LocSvc.I.Get("Difficulty.easy.Desc"));
            Assert.Equal("No.Such.Key", LocSvc.I.Get("No.Such.Key"));
        }

        [Fact]
        public void TableRulesComputeOnTheShippedTables()
        {
            LoadData();
            var ruleset = DB.audience["baseline"]["ruleset"];

            Assert.Equal(4.0f, ruleset[0].BracketLerp(550000f), 3);
            Assert.Equal(1.0f, ruleset[0].BracketLerp(0f), 3);
            Assert.Equal(5.0f, ruleset[0].BracketLerp(5000000f), 3);
            Assert.Equal(0.5f, ruleset[3].BucketStep(2f), 3);
            Assert.Equal(1.0f, ruleset[3].BucketStep(3f), 3);
            Assert.Equal(2.5f, DB.audience["baseline"].Pmo(2f, "pmo"), 3);
        }
    }
}
