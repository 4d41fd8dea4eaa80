/*
 * A list of training record samples that reports membership and content changes through three
 * events. Add and Remove keep a single internal handler attached to each held sample's onChange
 * and onValuesChange, so any change in a sample is forwarded as onSampleChanged. Adding raises
 * onSampleAdded, and removing or clearing raises onSampleRemoved once per sample, after the
 * handler has been detached.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Data.Record
{
	public class TrainingRecordSamplesManager : List<TrainingRecordSample>
	{
		private TrainingRecordSample.TrainingRecordSampleAction onSmplAdded;

		public event TrainingRecordSample.TrainingRecordSampleAction onSampleAdded
		{
			add { onSmplAdded += value; }
			remove { onSmplAdded -= value; }
		}

		private TrainingRecordSample.TrainingRecordSampleAction onSmplRemoved;

		public event TrainingRecordSample.TrainingRecordSampleAction onSampleRemoved
		{
			add { onSmplRemoved += value; }
			remove { onSmplRemoved -= value; }
		}

		private TrainingRecordSample.TrainingRecordSampleAction onSmplChanged;

		public event TrainingRecordSample.TrainingRecordSampleAction onSampleChanged
		{
			add { onSmplChanged += value; }
			remove { onSmplChanged -= value; }
		}

		/// <summary>
		/// Created once in the constructor and attached to every held sample; sample_Change passes
		/// the sample on to the onSampleChanged subscribers.
		/// </summary>
		private TrainingRecordSample.TrainingRecordSampleAction changeHandler;

		#region Constructors
		public TrainingRecordSamplesManager()
		{
			changeHandler = new TrainingRecordSample.TrainingRecordSampleAction(sample_Change);
		}

		
		#endregion constructors

		#region List<TrainingRecordSample>

		public TrainingRecordSample GetSampleByAtribute(RecordAtributeType atr)
		{
			foreach(TrainingRecordSample s in this)
			{
				if (s.RecordAtribute == atr) return s;
			}
			return null;
		}

		public TrainingRecordSample this[RecordAtributeType atr]
		{
			get
			{
				return GetSampleByAtribute(atr);
			}
		}

		/// <summary>
		/// Returns null instead of throwing when the index is out of range, e.g. -1 or Count.
		/// </summary>
		public TrainingRecordSample GetAt(int index)
		{
			if (index >= this.Count || index < 0)
				return null;

			return this[index];
		}
		#region Add + Remove logic
		/// <summary>
		/// A sample the list already contains, as judged by Contains, is ignored, so handlers are
		/// never attached twice; onSampleAdded fires only after the sample is in the list.
		/// </summary>
		public void Add(TrainingRecordSample s)
		{
			if (this.Contains(s)) return;
			base.Add(s);
			s.onChange+=changeHandler;
			s.onValuesChange += changeHandler;
			if (onSmplAdded!=null)
				onSmplAdded(s);		
		}

		private void sample_Change(TrainingRecordSample s)
		{
			if (onSmplChanged != null)
				onSmplChanged(s);
		}

		/// <summary>
		/// Returns false without raising any event if the sample is not held.
		/// </summary>
		public new bool Remove(TrainingRecordSample s)
		{
			if (!this.Contains(s))
				return false;
			base.Remove(s);
			s.onChange-=changeHandler;
			s.onValuesChange -= changeHandler;
			if (onSmplRemoved!=null)
				onSmplRemoved(s);
			return true;
		}

		/// <summary>
		/// Goes through Remove, so the handlers are detached and onSampleRemoved fires; an index at
		/// or past Count does nothing.
		/// </summary>
		public void RemoveAt(int index)
		{
			if (this.Count > index)
				this.Remove(this[index]);
		}

		public new void Clear()		
		{
			// The snapshot is needed because base.Clear empties the list; it lets each former
			// sample be detached and reported after the list is already empty.
			TrainingRecordSample[] samples = new TrainingRecordSample[this.Count];
			this.CopyTo(samples, 0);
			base.Clear();
			foreach (TrainingRecordSample s in samples)
			{
				s.onChange-=changeHandler;
				s.onValuesChange -= changeHandler;
				if (onSmplRemoved!=null)
				onSmplRemoved(s);
			}
		}

		#endregion add+remove
		#endregion list
	}
}
