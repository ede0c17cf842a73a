/*
 * Turns one raw junk-file entry into a problem item named by its path, counting as one item.
 */
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
	public class JunkCleanerItem : BaseProblemItem
	{
		public string Path { get; private set; }
		public JunkCleanerItem(object item)
			: base(item)
		{
		}

		public override string DisplayName
		{
			get
			{
				return Path;
			}
		}

		public override void Deserialize()
		{
			base.Deserialize();
			// Other raw shapes leave Path null.
			if (RawData is JObject)
			{
				Path = RawData.file;
				this.SpaceOccupied = RawData.size;
			    this.ItemsFound=1;
			}
		}
	}
}
