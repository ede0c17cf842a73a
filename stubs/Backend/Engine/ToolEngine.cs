// Stand-in for the native tool engine of the back-end SDK (the COM server behind
// talnenia.SDKCommon): it offers the tools and answers their actions from a simulated PC.
//
// Input: one JSON file (ToolEngine.json beside this assembly, or the file named by the
// environment variable TALNENIA_ENGINE_STATE):
//   "tools": the tool metadata the SDK models are built from (tool_id, names, "profiles" by name,
//            each with "tools" [{tool_id, enabled, selected, profile}] and "options");
//   "pc":    by tool id, what that tool finds on the PC: "items" plus any other result fields.
// An analysis reports the items of the selected tools (only those on the drive the request names,
// and none whose name is in the settings table the tool's "excluded_by" names); a repair or an
// uninstall removes the selected items from "pc" and writes the file back (a repair that names no
// items removes those that agree with the request's own fields, e.g. a wipe's drive; a recovery
// writes each item, its "name" holding its "content", into the request's "save_folder"); a
// rollback puts a repair's items back. Every other action reports the state like an analysis.
// Settings change the state first: a tool's "switch" (a state field; "items.x" for one in each
// item) is set on or off by the on/off actions, and each request setting that the tool's
// "settings" names is written into the state field named there ("!" for the opposite of a yes/no
// setting). A repair, of the tool and of each sub-tool it runs, also writes the state fields its
// profile's "repair" names, and those that the tool's "requests" names under each request field
// that is true: each the value of the state field given (or the value given when it is no name;
// "?field" only when the state has none). A repair frees the memory of the items it removes in the
// tool they came from (available_memory, memory_load) and defragments the "drives" the request
// names, or the drives among its items; a result lists only the drives named. A tool's "reports"
// gives a result field the value of another (e.g. the memory recovered is the space freed). Each tool run calls the progress sink
// with its percent done; a run the sink cancels stops there and calls its ResetCancel.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using talnenia.Controller.SQLite;
using talnenia.SDKCommon;

namespace talnenia.SDKController
{
    public static partial class ToolEngine
    {
        public const string StateVariable = "TALNENIA_ENGINE_STATE";
        private static readonly object s_Lock = new object();

        public static string StatePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(StateVariable);
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Engine", "ToolEngine.json");
                return Path.GetFullPath(path);
            }
        }

        /// <summary>
        /// The tools the engine offers: {"tools": [...]}.
        /// </summary>
        public static string GetMetadata()
        {
            lock (s_Lock)
                return new JObject { ["tools"] = Load()["tools"] }.ToString();
        }

        /// <summary>
        /// Runs the action of one tool in one of its profiles and returns the result JSON.
        /// </summary>
        public static string PerformAction(int toolId, int action, string profile, string request, IToolProgressSink sink)
        {
            lock (s_Lock)
            {
                var run = new Run { State = Load(), Action = action, Sink = sink };
                JObject data = string.IsNullOrEmpty(request) ? new JObject() : JObject.Parse(request);
                run.Request = data;
                var act = (ActionEnum)action;
                run.Mode = act == ActionEnum.Rollback || act == ActionEnum.Revert ? Mode.Restore
                    : act == ActionEnum.Repair || act == ActionEnum.Uninstall ? Mode.Remove : Mode.Report;
                var selected = (JObject)(data["selected_items"] ?? data["snapshot"]);
                if (selected == null && run.Mode == Mode.Remove)
                    selected = new JObject { ["items"] = new JArray(run.Items(toolId).Where(i => Agrees(i, data))) };
                bool set = run.Set(toolId, profile, act, data);
                JObject result = run.Tool(toolId, profile, selected, 0);
                var drives = data["drives"] as JArray;
                if (drives != null && result["drives"] is JArray)
                    result["drives"] = new JArray(result["drives"].Where(d => Named(drives, d)));
                if (run.Mode != Mode.Report || set)
                    File.WriteAllText(StatePath, run.State.ToString());
                return result.ToString();
            }
        }

        private static JObject Load()
        {
            return JObject.Parse(File.ReadAllText(StatePath));
        }

        private enum Mode { Report, Remove, Restore }

        private static readonly Dictionary<ActionEnum, bool> s_Switches = new Dictionary<ActionEnum, bool>
        {
            [ActionEnum.EnableAll] = true, [ActionEnum.DisableAll] = false,
            [ActionEnum.ACTION_TYPE_ENABLE_FIREWALL] = true, [ActionEnum.ACTION_TYPE_DISABLE_FIREWALL] = false,
        };

        /// <summary>
        /// Whether the item has no field that the request gives another value.
        /// </summary>
        private static bool Agrees(JToken item, JObject request)
        {
            var o = item as JObject;
            return o != null && request.Properties().All(p => !(p.Value is JValue) || o[p.Name] == null || JToken.DeepEquals(o[p.Name], p.Value));
        }

        /// <summary>
        /// Whether the drive is one of the names (e.g. "C:").
        /// </summary>
        private static bool Named(JArray names, JToken drive)
        {
            return names.Any(n => string.Equals((string)n, (string)drive["drive"], StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Writes into the state field the value of the state field the source names, or the
        /// source itself when it is no name; "?field" only when the state has no such field.
        /// </summary>
        private static void Copy(JObject entry, string field, JToken source)
        {
            JToken value = source.Type == JTokenType.String ? entry[(string)source] : source;
            if (value != null && !(field.StartsWith("?") && entry[field.Substring(1)] != null))
                entry[field.TrimStart('?')] = value.DeepClone();
        }

        /// <summary>
        /// Writes the value at the dotted path under the node, into each element of an array met.
        /// </summary>
        private static void Put(JToken node, string[] path, int at, JToken value)
        {
            if (node is JArray)
            {
                foreach (JToken element in node)
                    Put(element, path, at, value);
                return;
            }
            var o = node as JObject;
            if (o == null)
                return;
            if (at == path.Length - 1)
                o[path[at]] = value;
            else
                Put(o[path[at]] ?? (o[path[at]] = new JObject()), path, at + 1, value);
        }

        private class Run
        {
            public JObject State;
            public int Action;
            public Mode Mode;
            public IToolProgressSink Sink;
            public JObject Request;
            private int m_Index;

            /// <summary>
            /// The tool's result; its sub-tools are those of the profile, narrowed to the ones the
            /// request names when it lists any.
            /// </summary>
            public JObject Tool(int toolId, string profile, JObject request, int level)
            {
                var watch = Stopwatch.StartNew();
                int index = m_Index++;
                JObject meta = Meta(toolId);
                string name = (string)meta["display_name"];
                var result = new JObject
                {
                    ["tool_id"] = toolId,
                    ["tool_name"] = meta["tool_name"],
                    ["display_name"] = name,
                    ["short_name"] = meta["short_name"],
                    ["description"] = meta["description"],
                    ["profile"] = profile,
                    ["action"] = Action,
                    ["error_code"] = (int)ErrorEnum.NoError,
                };
                Sink.ActionBegin(index, level, toolId, Action, name);

                long found = 0, space = 0, removed = 0, freed = 0, skipped = 0;
                var tools = new JArray();
                var requested = request == null ? null : request["tools"] as JArray;
                // A repair may name under this tool the items its sub-tools found (results list
                // them under their parent too): each goes to the sub-tool named in the request that
                // holds it, which removes and counts it; one that none holds stays this tool's own.
                var own = request?["items"] as JArray;
                if (Mode == Mode.Remove && requested != null && own != null)
                {
                    var running = SubTools(meta, profile).Select(t => (int)t["tool_id"]).ToList();
                    foreach (JToken item in own.ToList())
                    {
                        JObject holder = requested.Children<JObject>().FirstOrDefault(t => running.Contains((int?)t["tool_id"] ?? 0) && Find((int)t["tool_id"], item) != null);
                        if (holder == null || Find(toolId, item) != null)
                            continue;
                        var held = holder["items"] as JArray ?? (JArray)(holder["items"] = new JArray());
                        if (!held.Any(i => JToken.DeepEquals(i, item)))
                            held.Add(item.DeepClone());
                        item.Remove();
                    }
                }
                foreach (JObject sub in SubTools(meta, profile))
                {
                    int subId = (int)sub["tool_id"];
                    JObject subRequest = requested == null ? null : requested.Children<JObject>().FirstOrDefault(t => (int?)t["tool_id"] == subId);
                    if (requested != null && subRequest == null)
                        continue;
                    JObject child = Tool(subId, (string)sub["profile"], subRequest, level + 1);
                    tools.Add(child);
                    found += (long)child["items_found"];
                    space += (long)child["space_occupied"];
                    removed += (long)child["items_removed"];
                    freed += (long)child["space_freed"];
                    skipped += (long)child["items_skipped"];
                }

                // The tool each item came from is kept for a rollback.
                JObject entry = Entry(toolId);
                if (level > 0 && Mode == Mode.Remove)
                    Set(toolId, profile, (ActionEnum)Action, request ?? new JObject());
                List<JToken> work = (Mode == Mode.Report ? entry["items"] : request == null ? null : request["items"] as JArray)?.ToList() ?? new List<JToken>();
                // A drive named for defragmentation is done by Set, not removed.
                var drives = entry["drives"] as JArray;
                if (Mode == Mode.Remove && drives != null)
                {
                    var driveNames = new JArray(drives.Select(d => d["drive"]));
                    work = work.Where(i => !Named(driveNames, i)).ToList();
                }
                if (Mode == Mode.Report)
                {
                    string drive = (string)Request["drive"], table = (string)meta["excluded_by"];
                    string[] excluded = table == null ? new string[0] : UserDBController.Instance.GetTable(table).Select(r => r.Value).ToArray();
                    work = work.Where(i => (drive == null || ItemPath(i).StartsWith(drive.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase))
                        && !excluded.Contains((string)(i as JObject)?["display_name"] ?? ItemPath(i), StringComparer.OrdinalIgnoreCase)).ToList();
                }
                string saveFolder = (string)Request["save_folder"];
                var origins = request == null ? null : request["item_tools"] as JArray;
                var items = new JArray();
                var itemTools = new JArray();
                for (int i = 0; i < work.Count; i++)
                {
                    if (Sink.QueryCancel(index, level, toolId))
                    {
                        // The tool stops and tells its listeners the cancel is done.
                        skipped += work.Count - i;
                        Sink.ResetCancel(index, level, toolId);
                        break;
                    }
                    JToken item = work[i];
                    long size = (long?)item["size"] ?? 0;
                    if (Mode == Mode.Report)
                    {
                        found++;
                        space += size;
                    }
                    else
                    {
                        int from = Mode == Mode.Remove ? toolId : (int?)origins?[i] ?? toolId;
                        JToken match = Find(from, item);
                        if (Mode == Mode.Remove ? match == null : match != null)
                        {
                            skipped++;
                            continue;
                        }
                        if (Mode == Mode.Remove)
                        {
                            match.Remove();
                            Free(Entry(from), size);
                        }
                        else
                            ((JArray)Entry(from)["items"]).Add(item);
                        if (Mode == Mode.Remove && saveFolder != null)
                        {
                            Directory.CreateDirectory(saveFolder);
                            File.WriteAllText(Path.Combine(saveFolder, Path.GetFileName((string)item["name"])), (string)item["content"] ?? "");
                        }
                        itemTools.Add(from);
                        removed++;
                        freed += size;
                        space += size;
                    }
                    items.Add(item);
                    Sink.ItemFound(index, level, toolId, Action, i, ItemPath(item), 0);
                    Sink.ActionProgress(index, level, toolId, Action, (i + 1) * 100 / work.Count, 100, ItemPath(item), 0);
                }

                foreach (var field in entry.Properties().Where(p => p.Name != "items"))
                    result[field.Name] = field.Value.DeepClone();
                result["tools"] = tools;
                result["items"] = items;
                if (Mode == Mode.Remove)
                    result["item_tools"] = itemTools;
                result["items_found"] = Mode == Mode.Report ? found : removed + skipped;
                result["space_occupied"] = space;
                result["items_removed"] = removed;
                result["space_freed"] = freed;
                result["items_skipped"] = skipped;
                result["time_stamp"] = DateTime.Now;
                result["elapsed_time"] = (int)watch.ElapsedMilliseconds;
                foreach (JProperty field in (meta["reports"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                    result[field.Name] = result[(string)field.Value]?.DeepClone();
                Sink.ActionProgress(index, level, toolId, Action, 100, 100, name, 0);
                Sink.ActionEnd(index, level, toolId, Action, name, (int)ErrorEnum.NoError);
                return result;
            }

            /// <summary>
            /// Memory Mechanic's repair makes the memory of each process it ended available.
            /// </summary>
            private static void Free(JObject entry, long size)
            {
                long total = (long?)entry["total_memory"] ?? 0;
                if (total > 0 && entry["available_memory"] != null)
                {
                    long available = Math.Min(total, (long)entry["available_memory"] + size);
                    entry["available_memory"] = available;
                    entry["memory_load"] = (int)Math.Round(100.0 * (total - available) / total);
                }
            }

            public IEnumerable<JToken> Items(int toolId)
            {
                return ((JArray)Entry(toolId)["items"]).ToList();
            }

            /// <summary>
            /// Applies the action's switch and the request's settings to the tool's state; tells
            /// whether anything was written.
            /// </summary>
            public bool Set(int toolId, string profile, ActionEnum action, JObject request)
            {
                JObject meta = Meta(toolId);
                bool on, set = false;
                if (meta["switch"] != null && s_Switches.TryGetValue(action, out on))
                {
                    Put(Entry(toolId), ((string)meta["switch"]).Split('.'), 0, on);
                    set = true;
                }
                var settings = meta["settings"] as JObject ?? new JObject();
                foreach (JValue value in request.Descendants().OfType<JValue>().ToList())
                {
                    string field = (string)settings[value.Path];
                    if (field == null)
                        continue;
                    Put(Entry(toolId), field.TrimStart('!').Split('.'), 0, field.StartsWith("!") ? new JValue(!(bool)value) : value.DeepClone());
                    set = true;
                }
                if (Mode != Mode.Remove)
                    return set;
                JObject entry = Entry(toolId);
                var writes = (meta["profiles"]?[profile]?["repair"] as JObject)?.Properties().ToList() ?? new List<JProperty>();
                foreach (JProperty flag in (meta["requests"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                    if ((request[flag.Name] as JValue)?.Value as bool? == true)
                        writes.AddRange(((JObject)flag.Value).Properties());
                foreach (JProperty write in writes)
                    Copy(entry, write.Name, write.Value);

                // A defragmentation counts what was fragmented on each drive asked for as done.
                var names = request["drives"] as JArray ?? new JArray(request["items"]?.Children<JObject>().Select(i => i["drive"]).Where(d => d != null) ?? Enumerable.Empty<JToken>());
                foreach (JObject drive in (entry["drives"] as JArray)?.Children<JObject>().Where(d => Named(names, d)) ?? Enumerable.Empty<JObject>())
                {
                    drive["defragmented_files"] = drive["defragmented_files_and_folders"] = drive["fragmented_files"]?.DeepClone() ?? 0;
                    drive["defragmented_files_size"] = drive["fragmented_files_size"]?.DeepClone() ?? 0;
                    drive["data_defragmented_files_and_folders"] = drive["data_fragmented_files"]?.DeepClone() ?? 0;
                    drive["data_defragmented_files_size"] = drive["data_fragmented_files_size"]?.DeepClone() ?? 0;
                    foreach (string left in new[] { "file_fragmentation", "fragmented_files", "fragmented_files_size", "data_fragmented_files", "data_fragmented_files_size", "fragmented_files_left", "data_fragmented_files_left", "overdue" })
                        drive[left] = 0;
                }
                return set;
            }

            private JObject Meta(int toolId)
            {
                return State["tools"].Children<JObject>().FirstOrDefault(t => (int)t["tool_id"] == toolId) ?? new JObject();
            }

            /// <summary>
            /// The enabled sub-tools of the profile, each with the profile it runs in.
            /// </summary>
            private static IEnumerable<JObject> SubTools(JObject meta, string profile)
            {
                JToken profiles = meta["profiles"];
                var tools = (profile == null || profiles == null ? null : profiles[profile]?["tools"]) as JArray;
                return (tools ?? new JArray()).Children<JObject>().Where(t => (bool?)t["enabled"] != false);
            }

            /// <summary>
            /// The tool's entry in "pc", added when the PC has none.
            /// </summary>
            private JObject Entry(int toolId)
            {
                var pc = State["pc"] as JObject ?? (JObject)(State["pc"] = new JObject());
                var entry = pc[toolId.ToString()] as JObject ?? (JObject)(pc[toolId.ToString()] = new JObject());
                if (!(entry["items"] is JArray))
                    entry["items"] = new JArray();
                return entry;
            }

            private JToken Find(int toolId, JToken item)
            {
                var items = State["pc"]?[toolId.ToString()]?["items"] as JArray;
                return items?.FirstOrDefault(p => JToken.DeepEquals(p, item));
            }

            private static string ItemPath(JToken item)
            {
                var o = item as JObject;
                if (o == null)
                    return item.ToString();
                return (string)(o["file"] ?? o["path"] ?? o["key"] ?? o["folder"] ?? o["display_name"] ?? o["name"]) ?? o.ToString(Formatting.None);
            }
        }
    }
}
