using System;
using System.Collections.ObjectModel;
using System.Linq;
using talnenia.Common;

namespace talnenia.SDKModels
{
    public sealed class ProblemItemList : ObservableCollection<BaseProblemItem>
    {
        /// <summary>
        /// Holds the sort direction.
        /// </summary>
        private SortDirection sortingDirection = SortDirection.DESC;

        /// <summary>
        /// Gets or sets the sort direction.
        /// </summary>
        public SortDirection SortingDirection
        {
            get { return this.sortingDirection; }
            set { this.sortingDirection = value; }
        }

        /// <summary>
        /// This fuction sorts the given items in the given collection by the given key selector.
        /// </summary>
        /// <typeparam name="BaseProblemItem">Type of the items.</typeparam>
        /// <typeparam name="TKey">Type of the sort key.</typeparam>
        /// <param name="source">As collection of data.</param>
        /// <param name="keySelector">Delegate, to return the key for the sort operator.</param>
        /// <returns>Sorted collection.</returns>
        public ObservableCollection<BaseProblemItem> SortData<BaseProblemItem, TKey>(ObservableCollection<BaseProblemItem> source, Func<BaseProblemItem, TKey> keySelector)
        {
            ObservableCollection<BaseProblemItem> sortResult = new ObservableCollection<BaseProblemItem>();

            // A direction other than ASC or DESC returns an empty collection.
            switch (this.SortingDirection)
            {
                case SortDirection.ASC:
                    // The sorted sequence is materialized before copying, so the result is filled
                    // from a finished ordering.
                    foreach (BaseProblemItem bs in source.OrderBy(keySelector).ToList())
                    {
                        sortResult.Add(bs);
                    }
                    break;
                case SortDirection.DESC:
                    foreach (BaseProblemItem bs in source.OrderByDescending(keySelector).ToList())
                    {
                        sortResult.Add(bs);
                    }
                    break;
            }

            return sortResult;
        }
    }
}
