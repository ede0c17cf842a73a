/*
 * Turns a disk defragmentation tool's JSON traffic into typed objects. PerformDefragAction sends
 * the drive list as JSON arguments to a named profile and casts what comes back to
 * DiskDefragToolResult. That result builds one DiskDefragItem per entry in the drives array and
 * sums the counts of each drive into totals. While a run is in progress, OnCustomData reads
 * pass-through JSON messages and raises one of four bitmap events. The public events only add and
 * remove handlers on internal delegates, which stay null until something subscribes.
 */
using System;
using System.Collections.Generic;
using talnenia.SDKCommon;
using Newtonsoft.Json.Linq;
using talnenia.Controller;

namespace talnenia.SDKModels
{
  /// <summary>
  /// Carries a whole bitmap split into its characters; a null string makes the constructor throw.
  /// </summary>
  public class BitmapComplete: EventArgs {
    public char[] Bitmap { get; private set; }

    public BitmapComplete(string bitmap) {
      Bitmap = bitmap.ToCharArray();
    }
  };


  /// <summary>
  /// Reports a change to one bitmap position: its index and its new value.
  /// </summary>
  public class BitmapUpdate: EventArgs {
    public int Index { get; private set; }

    public short Value { get; private set; }

    public BitmapUpdate(int index, short value) {
      Index = index;
      Value = value;
    }
  }


  /// <summary>
  /// Describes one file: its name, how many fragments it has and whether it is unmovable.
  /// </summary>
  public class FileFound: EventArgs {
    public string FileName { get; private set; }
    public long Fragments { get; private set; }
    public bool Unmovable { get; private set; }

    public FileFound(string fileName, long fragments, bool unmovable) {
      FileName = fileName;
      Fragments = fragments;
      Unmovable = unmovable;
    }
  }


  public class DiskDefragToolModel: ToolModelBase {
    /// <summary>
    /// OnCustomData invokes these backing delegates; the matching public events below only attach
    /// handlers to them.
    /// </summary>
    internal event BitmapCompleteEventHandler m_BitmapComplete;
    internal event BitmapUpdateEventHandler m_BitmapUpdate;
    internal event BitmapCompleteEventHandler m_DataBitmapComplete;
    internal event BitmapUpdateEventHandler m_DataBitmapUpdate;

    public DiskDefragToolModel(object toolResult)
      : base(toolResult)
    {
    }

    internal override ToolResultModelBase GetResultModel(object RawResult)
    {
      // Lets the base class build the typed result for this tool from a raw result.
      return new DiskDefragToolResult(RawResult);
    }

    /// <summary>
    /// For drives "C:" and "D:" the arguments become {"drives":["C:","D:"]}; the cast throws if the
    /// profile returns any other result type.
    /// </summary>
    public DiskDefragToolResult PerformDefragAction(ActionEnum action, List<string> drives, string profileName, bool SaveResult) {
      JObject Args = new JObject();
      Args["drives"] = JToken.FromObject(drives);

      return (DiskDefragToolResult) Profiles[profileName].PerformAction(action, Args.ToString(), SaveResult, string.Empty);
    }

    public event BitmapCompleteEventHandler BitmapComplete {
      add {
        m_BitmapComplete += value;
      }
      remove {
        m_BitmapComplete -= value;
      }
    }

    public event BitmapUpdateEventHandler BitmapUpdate {
      add {
        m_BitmapUpdate += value;
      }
      remove {
        m_BitmapUpdate -= value;
      }
    }

    public event BitmapCompleteEventHandler DataBitmapComplete {
      add {
        m_DataBitmapComplete += value;
      }
      remove {
        m_DataBitmapComplete -= value;
      }
    }

    public event BitmapUpdateEventHandler DataBitmapUpdate {
      add {
        m_DataBitmapUpdate += value;
      }
      remove {
        m_DataBitmapUpdate -= value;
      }
    }

    /// <summary>
    /// Only pass-through data is read, and it must be a JSON object with a numeric type field;
    /// other data types are ignored.
    /// </summary>
    internal override void OnCustomData(int Index, int ToolID, int Level, int Action, CustomDataType DataType, string Data)
    {
      try
      {
        if (DataType == CustomDataType.cdtPassThrough)
        {
          dynamic JsonData = JObject.Parse(Data);

          var type = (DefragEventType)(JsonData.type);
          // Each branch fires only when its handler is subscribed, and type values outside these
          // four cases are ignored.
          if (type == DefragEventType.etBitmapUpdate && m_BitmapUpdate != null)
          {
            // JSON index and value are converted to int and short; a value out of range makes the
            // conversion throw, and the catch drops the update.
            m_BitmapUpdate(new BitmapUpdate((int)JsonData.index, (short)JsonData.value));
          }
          else if (type == DefragEventType.etBitmapComplete && m_BitmapComplete != null)
          {
            // A missing bitmap key gives a null string, so the BitmapComplete constructor throws
            // and the event is not raised.
            m_BitmapComplete(new BitmapComplete((string)JsonData.bitmap));
          }
          else if (type == DefragEventType.etDataBitmapComplete && m_DataBitmapComplete != null)
          {
            m_DataBitmapComplete(new BitmapComplete((string)JsonData.bitmap));
          }
          else if (type == DefragEventType.etDataBitmapUpdate && m_DataBitmapUpdate != null)
          {
            m_DataBitmapUpdate(new BitmapUpdate((int)JsonData.index, (short)JsonData.value));
          }
        }
      }
      catch
      {
        // Parse errors, failed conversions and exceptions thrown by subscribers all end here and
        // are not passed on.
        DataType = CustomDataType.cdtPassThrough;
      }
    }
  }


  public class DiskDefragToolResult : ToolResultModelBase
  {
    public long FragmentedFiles { get; set; }
    public long DeFragmentedFiles { get; set; }
    public long DeFragmentedFilesSize { get; set; }

    public DiskDefragToolResult(object RawResult) : base(RawResult)
    {
    }

    /// <summary>
    /// Each drive is added to Items, but it adds to the totals only when its fragmented count,
    /// defragmented count and defragmented size are all present. Example: C: with 10, 8 and 4096
    /// plus a D: with no size gives totals of 10, 8 and 4096.
    /// </summary>
    public override void DeserializeItems()
    {
      base.DeserializeItems();

      // When drives is missing or is not an array, the totals stay 0 and SpaceFreedFmt becomes
      // "0".
      if (RawData.drives is JArray)
      {
        foreach (dynamic item in RawData.drives)
        {
          var Item = new DiskDefragItem(item);
          Items.Add(Item);

          if ((Item.FragmentedFiles != null) && (Item.DeFragmentedFiles != null) && (Item.DeFragmentedFilesSize != null))
          {
            FragmentedFiles += Item.FragmentedFiles.Value;
            DeFragmentedFiles += Item.DeFragmentedFiles.Value;
            DeFragmentedFilesSize += (long)Item.DeFragmentedFilesSize;
          }
        };
      }

      // Copies the totals into the counters the base class uses.
      ItemsRemoved = DeFragmentedFiles;
      ItemsFound = FragmentedFiles;

      if (DeFragmentedFilesSize > 0)
        SpaceFreedFmt = Utils.FormatBytes(DeFragmentedFilesSize);
      else
        SpaceFreedFmt = "0";
    }
  }

}

namespace talnenia.SDKModels
{
  /// <summary>
  /// One drive of a defrag result; the view shows its progress, texts and chart while it runs.
  /// </summary>
  public class DiskDefragItem : BaseProblemItem
  {
    /// <summary>
    /// Each nullable property stays null when its JSON key is missing or null.
    /// </summary>
    public string Drive { get; private set; }
    public int? FileFragmentation { get; private set; }
    public long? DataFragmentedFiles { get; private set; }
    public long? FragmentedFiles { get; private set; }
    public long? DeFragmentedFiles { get; private set; }
    public long? DeFragmentedFilesSize { get; private set; }
    public long? DeFragmentedFilesAndFolders { get; private set; }
    public long? DataDeFragmentedFilesAndFolders { get; private set; }
    public long? DataDeFragmentedFilesSize { get; private set; }
    public long? FragmentedFilesLeft { get; private set; }
    public long? FragmentedFilesLeftSize { get; private set; }
    public long? DataFragmentedFilesLeft { get; private set; }
    public long? DataFragmentedFilesLeftSize { get; private set; }

    /// <summary>
    /// Days the drive's defrag is overdue; -1 when it was never defragmented.
    /// </summary>
    public int? Overdue { get; private set; }

    /// <summary>
    /// Each setter below raises a change notification every time it is called, even when the value
    /// is the same.
    /// </summary>
    private string fileFragmentationTxt;
    public string FileFragmentationTxt {
      get { return fileFragmentationTxt; }
      set { fileFragmentationTxt = value; RaisePropertyChanged(() => FileFragmentationTxt); }
    }

    private string dataFragmentedFilesTxt;
    public string DataFragmentedFilesTxt {
      get { return dataFragmentedFilesTxt; }
      set { dataFragmentedFilesTxt = value; RaisePropertyChanged(() => DataFragmentedFilesTxt); }
    }

    private int[] chartValues;
    public int[] ChartValues {
      get { return chartValues; }
      set { chartValues = value; RaisePropertyChanged(() => ChartValues); }
    }

    private int currentProgress;
    public int CurrentProgress {
      get { return currentProgress; }
      set { currentProgress = value; RaisePropertyChanged(() => CurrentProgress); }
    }

    public DiskDefragItem(object item) : base(item)
    {
    }

    public override void Deserialize()
    {
      base.Deserialize();
      if (RawData is JObject) {
        // The dynamic JSON values are converted to string, int? and long? as they are assigned;
        // the drive string also becomes DisplayName.
        Drive = RawData.drive;
        DisplayName = Drive;
        FileFragmentation = RawData.file_fragmentation;
        DataFragmentedFiles = RawData.data_fragmented_files;
        FragmentedFiles = RawData.fragmented_files;
        DeFragmentedFiles = RawData.defragmented_files;
        DeFragmentedFilesSize = RawData.defragmented_files_size;
        DeFragmentedFilesAndFolders = RawData.defragmented_files_and_folders;
        DataDeFragmentedFilesAndFolders = RawData.data_defragmented_files_and_folders;
        DataDeFragmentedFilesSize = RawData.data_defragmented_files_size;
        FragmentedFilesLeft = RawData.fragmented_files_left;
        FragmentedFilesLeftSize = RawData.fragmented_files_left_size;
        DataFragmentedFilesLeft = RawData.data_fragmented_files_left;
        DataFragmentedFilesLeftSize = RawData.data_fragmented_files_left_size;
        Overdue = RawData.overdue;
      }
    }
  }
}
