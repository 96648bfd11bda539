/*
 * Configures FileLoader with a set ordering and filter/processor pairs that route JSON files into
 * DB, localisation CSVs into LocDB, and portrait, logo and UI images into ImgDB under their
 * prefixes. Init must run before the bootstrap and load calls. LoadSharedAsync loads the "shared"
 * sets and then expands tech imports, and LoadIndustryAsync loads the sets named by the world's
 * industry id.
 */
using System;
using WelraNix.FileLoader;
using ValdaNo.Data;
using ValdaNo.Research;
using UnityEngine;

namespace ValdaNo.Services
{
    public class DataSvc : MonoBehaviour
    {
        public FileLibrary source;

        public static DataSvc I { get; private set; }

        void Awake()
        {
            I = this;
        }

        public void Init()
        {
            FileLoader.Init(source, Sorter);
            FileLoader.AddProcessor(JsonFilter, JsonProcessor);
            FileLoader.AddProcessor(LocFilter, LocProcessor);
            FileLoader.AddProcessor(PortraitsFilter, PortraitsProcessor);
            FileLoader.AddProcessor(LogosFilter, LogosProcessor);
            FileLoader.AddProcessor(UiImagesFilter, UiImagesProcessor);
        }

        /// <summary>
        /// Orders sets as shared before non-shared, then "internal" type first, then by ordinal id;
        /// e.g. a shared "internal" set "z" sorts before a shared non-internal set "a".
        /// </summary>
        public static int Sorter(SetMetadata x, SetMetadata y)
        {
            if (x.context == "shared" && y.context != "shared") return -1;
            if (x.context != "shared" && y.context == "shared") return  1;
            
            if (x.type == "internal" && y.type != "internal") return -1;
            if (x.type != "internal" && y.type == "internal") return  1;
            
            return string.Compare(x.id, y.id, StringComparison.Ordinal);
        }

        /// <summary>
        /// Unlike the other filters, this one matches any .json file regardless of folder, and the
        /// extension check ignores case.
        /// </summary>
        public static bool JsonFilter(SetMetadata set, FileMetadata file)
            => file.absolutePath.EndsWith(".json", StringComparison.InvariantCultureIgnoreCase);

        public static bool JsonProcessor(SetMetadata set, FileMetadata file)
        {
            // The whole file is parsed under the name "root", and the processor reports success
            // through DB.Append's result.
            return DB.Append(JsonParser.Parse(System.IO.File.ReadAllText(file.absolutePath), "root"));
        }

        static string[] csvExt = { ".csv" };

        public static bool LocFilter(SetMetadata set, FileMetadata file)
            => file.IsUnder("localization") && file.HasExt(csvExt);

        public static bool LocProcessor(SetMetadata set, FileMetadata file)
            {
                string text = System.IO.File.ReadAllText(file.absolutePath);
                CsvCell[,] parsed = CsvParser.Parse(text, CsvDelimiter.Comma);
                return LocDB.Append(parsed);
            }

        static string[] imgExt = { ".jpg", ".png" };
        
        static bool PortraitsFilter    (SetMetadata set, FileMetadata file) => file.IsUnder("portraits") && file.HasExt(imgExt);
        static bool PortraitsProcessor (SetMetadata set, FileMetadata file) => ImgDB.Append(ImgDB.portraits.prefix, file.Name(), ParseImage(System.IO.File.ReadAllBytes(file.absolutePath)));
        
        static bool LogosFilter        (SetMetadata set, FileMetadata file) => file.IsUnder("logos") && file.HasExt(imgExt);
        static bool LogosProcessor     (SetMetadata set, FileMetadata file) => ImgDB.Append(ImgDB.logos.prefix, file.Name(), ParseImage(System.IO.File.ReadAllBytes(file.absolutePath)));
        
        static bool UiImagesFilter     (SetMetadata set, FileMetadata file) => file.IsUnder("ui") && file.HasExt(imgExt);
        static bool UiImagesProcessor  (SetMetadata set, FileMetadata file) => ImgDB.Append(ImgDB.ui.prefix, file.Name(), ParseImage(System.IO.File.ReadAllBytes(file.absolutePath)));
        
        private static Texture2D ParseImage(byte[] bytes)
        {
            // The 2x2 size is only a starting size, because LoadImage resizes the texture to the
            // decoded image; on a failed decode the texture is destroyed and null is passed on to
            // ImgDB.Append.
            var tex = new Texture2D(2, 2);
            if (tex.LoadImage(bytes))
                return tex;
            Destroy(tex);
            return null;
        }

        /// <summary>
        /// Empties DB and then bootstraps the loader again synchronously.
        /// </summary>
        public void Clear()
        {
            DB.Reset();
            FileLoader.Bootstrap();
        }

        public async Awaitable<bool> BootstrapAsync()
        {
            return await FileLoader.BootstrapAsync();
        }

        public async Awaitable<bool> LoadSharedAsync()
        {
            var res = await FileLoader.LoadAsync("shared");
            
            // Tech imports are expanded only after the shared load finishes, whatever its result.
            TechSvc.ExpandImports();
            
            return res;
        }

        public async Awaitable<bool> LoadIndustryAsync()
        {
            return await FileLoader.LoadAsync(World.I.industryId);
        }
    }
}
