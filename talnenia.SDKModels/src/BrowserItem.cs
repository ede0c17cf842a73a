using Microsoft.Practices.Prism.ViewModel;

namespace talnenia.SDKModels
{
  /// <summary>
  /// 브라우저 Item 모델
  /// </summary>
  public class BrowserItem : NotificationObject
  {
    /// <summary>
    /// 브라우저 이름
    /// </summary>
    public string BrowserName
    {
      get
      {
        return browserName;
      }
      set
      {
        browserName = value;
        // Raised on every assignment, even when the name is unchanged; the lambda form keeps the
        // notified name tied to the property through renames.
        RaisePropertyChanged(() => BrowserName);
      }
    }
    private string browserName = string.Empty;

    /// <summary>
    /// 생성자
    /// </summary>
    /// <param name="browserName">브라우저 이름</param>
    public BrowserItem(string browserName)
    {
      // Goes through the setter, so a null argument replaces the empty default.
      BrowserName = browserName;
    }
  }
}
