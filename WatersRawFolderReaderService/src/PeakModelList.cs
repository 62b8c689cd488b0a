/*
 * Wraps a List of PeakModel values as an enumerable collection that offers list operations, an
 * area total, an m/z lookup and in-place merging of peaks. Add is virtual and AddRange sends every
 * element through it, so a subclass that overrides Add decides how appended peaks are combined.
 * The constructors, InsertRange and the indexed merges write to the backing list directly and
 * bypass that hook. MergeWith replaces the element at an index with the result of PeakModel.Merge
 * instead of adding a new entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WcfRawDataReaderService;

namespace WatersRawFolderReaderService
{
    public class PeakModelList : IEnumerable<PeakModel>
    {
        private List<PeakModel> models;

        public PeakModelList()
        {
            models = new List<PeakModel>();
        }

        public PeakModelList(int capacity)
        {
            models = new List<PeakModel>(capacity);
        }

        public PeakModelList(IEnumerable<PeakModel> models)
        {
            this.models = new List<PeakModel>(models);
        }

        public int Count
        {
            get { return models.Count; }
        }

        public PeakModel this[int index]
        {
            get { return models[index]; }
        }

        /// <summary>
        /// Adds one peak at a time through the virtual Add, so an overriding list can merge
        /// overlapping peaks as they arrive.
        /// </summary>
        public void AddRange(IEnumerable<PeakModel> modelList)
        {
            foreach (var model in modelList)
                Add(model);
        }

        /// <summary>
        /// Inserts straight into the backing list, so no merging from an Add override happens here.
        /// </summary>
        public void InsertRange(int index, IEnumerable<PeakModel> peakModelCollection)
        {
            models.InsertRange(index, peakModelCollection);
        }

        public void RemoveRange(int index, int count)
        {
            models.RemoveRange(index, count);
        }

        public void RemoveAt(int index)
        {
            models.RemoveAt(index);
        }

        public void Sort(IComparer<PeakModel> comparison)
        {
            models.Sort(comparison);
        }

        public int IndexOf(PeakModel peakModel)
        {
            return models.IndexOf(peakModel);
        }

        public virtual void Add(PeakModel model)
        {
            models.Add(model);
        }

        public void Clear()
        {
            models.Clear();
        }

        public IEnumerator<PeakModel> GetEnumerator()
        {
            return models.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return models.GetEnumerator();
        }

        /// <summary>
        /// Sums Area over all peaks; an empty list gives 0.
        /// </summary>
        public double TotalArea()
        {
            double totalArea = 0;
            foreach (PeakModel peakModel in models)
                totalArea += peakModel.Area;
            return totalArea;
        }

        /// <summary>
        /// Returns the index of the first peak whose CoversMass accepts the value, or -1 when none
        /// does; the search is linear and does not rely on any ordering.
        /// </summary>
        public int FindIndexByMz(double searchMZ)
        {
            return models.FindIndex(peakModel => peakModel.CoversMass(searchMZ));
        }

        /// <summary>
        /// On an empty list the index is -1, which the indexer in MergeWith rejects with an
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void MergeWithLast(PeakModel model)
        {
            MergeWith(models.Count - 1, model);
        }

        /// <summary>
        /// Overwrites the slot with the merged value, so the merged-in peak never appears as a
        /// separate entry.
        /// </summary>
        public void MergeWith(int index, PeakModel model)
        {
            models[index] = PeakModel.Merge(models[index], model);
        }
    }
}
