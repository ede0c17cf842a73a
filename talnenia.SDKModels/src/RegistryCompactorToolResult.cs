/*
 * Builds a RegistryCompactorItem for each entry in the raw hives array. It sets
 * FragmentationPercent to the whole-number average of their percents, then reports that average as
 * both ItemsFound and ItemsRemoved.
 */
using talnenia.SDKCommon;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace talnenia.SDKModels
{
    public class RegistryCompactorToolResult : ToolResultModelBase
    {
        // Properties
        public long? FragmentationPercent { get; set; }

        // Methods
        public RegistryCompactorToolResult(object RawResult) : base(RawResult)
        {

        }

        public override void DeserializeItems()
        {

            base.DeserializeItems();

            if (RawData.hives == null)
                return;

            foreach (var hive in RawData.hives)
            {
                var hiveItem = new RegistryCompactorItem(hive);



                this.Items.Add(hiveItem);

                // A missing percent adds zero but still counts toward the divisor: hives at 30,
                // null and 60 sum to 90, and 90 divided by 3 gives 30.
                this.FragmentationPercent = (this.FragmentationPercent ?? 0) + (hiveItem.FragmentationPercent ?? 0);
            }
            // Long division truncates, so percents of 10 and 15 average to 12.
            if ((this.Items.Count > 0) && (this.FragmentationPercent > 0))
                this.FragmentationPercent /= this.Items.Count;

            if (this.FragmentationPercent != null)
                this.ItemsFound = (long)FragmentationPercent;
            this.ItemsRemoved = this.ItemsFound;
        }
    }
}
