/*
 * Wraps a PeakModelList. Add appends a peak only when its m/z is greater than the last one, and
 * the filters remove peaks that are too wide or have no close neighbour. The constructor taking
 * models fills the list directly, without Add's checks.
 */
using System;
using System.Collections.Generic;
using WcfRawDataReaderService;

namespace WatersRawFolderReaderService
{
    public class OrderedPeakModelList : IEnumerable<PeakModel>
    {
        private readonly PeakModelList list;

        public OrderedPeakModelList()
        {
            this.list = new PeakModelList();
        }

        public OrderedPeakModelList(int capacity)
        {
            this.list = new PeakModelList(capacity);
        }

        public OrderedPeakModelList(IEnumerable<PeakModel> models)
        {
            this.list = new PeakModelList(models);
        }

        public void AddRange(IEnumerable<PeakModel> models)
        {
            foreach (var model in models)
            {
                Add(model);
            }
        }

        public int Count { get { return this.list.Count; } }

        protected void MergeWithLast(PeakModel model)
        {
            list.MergeWithLast(model);
        }

        protected void MergeWith(int index, PeakModel model)
        {
            this.list.MergeWith(index, model);
        }

        public PeakModel this[int index]
        {
            get { return this.list[index]; }
        }
        
        public int IndexOf(PeakModel model)
        {
            return this.list.IndexOf(model);
        }

        public virtual void Add(PeakModel model)
        {
            if (this.Count > 0)
            {
                // Equal m/z also fails, so duplicates are rejected.
                if (model.MZ <= this[this.Count - 1].MZ)
                {
                    throw new MZOrderArgumentException("m/z must be greater than previous peak.");
                }
            }
            // A NaN m/z passes the order test, because comparisons with NaN are false, and is
            // caught here instead.
            if (double.IsNaN(model.MZ) || double.IsNaN(model.HigherMZ))
            {
                throw new InvalidOperationException("Invalid peak model generated.");
            }
            list.Add(model);
        }

        public IEnumerator<PeakModel> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }

        public double TotalArea()
        {
            return this.list.TotalArea();
        }

        public void RemoveWidePeaks(double thresholdWidth)
        {
            // Walks backwards so RemoveAt does not shift entries still to be checked.
            for (int i = this.list.Count - 1; i >= 0; i--)
            {
                if (this.list[i].Width > thresholdWidth)
                {
                    this.list.RemoveAt(i);
                }
            }
        }

        public void RemoveAt(int index)
        {
            this.list.RemoveAt(index);
        }

        public void RemoveIsolatedPeaks(double thresholdDistance)
        {
            // A list of fewer than two peaks has no neighbour pairs and is emptied.
            if (this.list.Count < 2)
            {
                this.list.Clear();
                return;
            }

            int index = 0;
            // Finds the first peak within thresholdDistance of its successor and drops all peaks
            // before it; if no pair is that close, every peak goes.
            while (list[index + 1].MZ - list[index].MZ > thresholdDistance)
            {
                if (index == this.list.Count - 2)
                {
                    this.list.RemoveRange(0, this.list.Count);
                    return;
                }
                index += 1;
            }
            this.list.RemoveRange(0, index);
            index = this.list.Count - 1;
            // Then drops trailing peaks farther than thresholdDistance from their predecessor.
            while (index > 0 && this.list[index].MZ - this.list[index - 1].MZ > thresholdDistance)
            {
                this.list.RemoveAt(index);
                index -= 1;
            }

            index = this.list.Count - 2;
            // Interior peaks are kept when closer than thresholdDistance to a neighbour. A match
            // with the previous peak skips that peak too, since it then has a close neighbour.
            // Example with threshold 1: m/z 100, 100.5, 105, 110, 110.2 loses only 105.
            while (index > 0)
            {
                var current = this.list[index];
                if (current.MZ - this.list[index - 1].MZ < thresholdDistance)
                {
                    index -= 2;
                    continue;
                }
                var next = this.list[index + 1];
                if (next.MZ - this.list[index].MZ < thresholdDistance)
                {
                    index -= 1;
                    continue;
                }
                this.list.RemoveAt(index);
            }
        }

        public int FindIndexByMz(double searchMZ)
        {
            return this.list.FindIndexByMz(searchMZ);
        }
    }
}
