/*
 * Keeps StorageData records keyed by kitchen order id in memory and mirrors them to a JSON file in
 * the plugin's data storage directory. The file name and the dictionary are static, so the
 * parameterless constructor relies on the other constructor having loaded them first. Each change
 * rewrites the whole file.
 */
using Newtonsoft.Json;
using Brarovo.Front.Api.WebServer.Data;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;

namespace Brarovo.Front.Api.WebServer.Repository
{
    internal class StorageRepository
    {
        private static string fileName;
        private static ConcurrentDictionary<Guid, StorageData> data;

        public StorageRepository() { }

        public StorageRepository(string filename)
        {
            fileName = filename;

            try
            {
                var filePath = Path.Combine(PluginContext.Integration.GetDataStorageDirectoryPath(), fileName);
                if (!File.Exists(filePath))
                {
                    data = new ConcurrentDictionary<Guid, StorageData>();
                    return;
                }
                // Records are keyed by KitchenOrderId. A duplicate id makes ToDictionary throw,
                // which lands in the catch below, and a file holding JSON null gives an empty set.
                data = new ConcurrentDictionary<Guid, StorageData>(
                    (JsonConvert.DeserializeObject<StorageData[]>(File.ReadAllText(filePath)) ??
                    new StorageData[] { }).ToDictionary(o => o.KitchenOrderId));
            }
            catch (Exception e)
            {
                // Any read or parse failure is logged, drops the stored content and starts from an
                // empty dictionary.
                PluginContext.Log.Error(String.Format("Couldn't read '{0}'", fileName), e);
                data = new ConcurrentDictionary<Guid, StorageData>();
                // Writes the empty set back at once, so the unreadable file is replaced by an
                // empty JSON array.
                Save();
            }
        }

        internal void Save()
        {
            var items = data.Values.ToArray();

            var filePath = Path.Combine(PluginContext.Integration.GetDataStorageDirectoryPath(), fileName);
            File.WriteAllText(filePath, JsonConvert.SerializeObject(items));
        }

        internal void AddOrUpdate(StorageData item)
        {
            item.LastUpdate = DateTime.Now;
            // The new item replaces any stored item with the same key; the LastUpdate stamped
            // above is what RemoveOutdatedData later compares.
            data.AddOrUpdate(item.KitchenOrderId, item, (_, __) => item);
            Save();
        }

        internal StorageData GetData(Guid kitchenOrderId)
        {
            data.TryGetValue(kitchenOrderId, out var resultData);
            return resultData;
        }

        internal void RemoveOutdatedData()
        {
            // Records not updated within the last day of local time are dropped. Their keys are
            // copied into a list before removal, and the file is rewritten even when nothing was
            // removed.
            var threshold = DateTime.Now.AddDays(-1);
            var kvps = data.Where(kvp => kvp.Value.LastUpdate < threshold);

            var keys = kvps.Select(kvp => kvp.Key).ToList();

            foreach (var key in keys)
            {
                data.TryRemove(key, out _);
            }
            Save();
        }

    }
}
