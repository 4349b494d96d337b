/*
 * Tracks progress and estimates the remaining time while a DataSpace loads or saves. ProgressArgs
 * picks a LoadingEstimator or a SavingEstimator when it is created, and each Update call advances
 * that estimator's stage counter, telling it whether the space just handled is a dimension. Each
 * estimator sizes TotalStages up front by walking the measures. While doing so it marks every
 * column variable ready and passes qualifying columns to DataSpaceDBManager.CollectColumnsForLoad,
 * so creating an estimator does more than count. Progress is currentStage over TotalStages, and
 * the two estimators extrapolate the remaining time in different ways.
 */
using System;
using System.Collections.Generic;
using CyraVex.Types.Data;

namespace CyraVex.DataEngine
{
    /// <summary>
    /// Data handed to progress listeners. Cancel is a flag a listener can set; it is not read in
    /// this class.
    /// </summary>
    public class ProgressArgs
    {
        public ColumnSpace CurrentSpace;
        public Types.Time.DatePoint CurrentDate;
        public List<ColumnBase> CurrentColumnList;
        public bool Cancel;
        public ProgressEstimator Estimator;

        internal ProgressArgs(DataSpace dataSpace, bool loadingEstimator)
        {
            Estimator = loadingEstimator ? (ProgressEstimator)new LoadingEstimator(dataSpace) : new SavingEstimator(dataSpace);
        }

        internal void Update()
        {
            // Dimension steps count as only a fraction of a stage for the loading estimator, so
            // the space type is passed along.
            Estimator.Update(CurrentSpace is DimensionSpace);
        }

        internal void Dispose()
        {
            CurrentSpace = null;
            CurrentColumnList = null;
            Estimator.Dispose();
            Estimator = null;
        }
    }

    public abstract class ProgressEstimator
    {
        protected double currentStage;
        protected double TotalStages;
        protected DateTime initialDate;

        public abstract TimeSpan EstimateTime();
        internal abstract void Update(bool isDimension);
        internal abstract void Dispose();

        public virtual double GetProgress()
        {
            // Double division, so 0 over 0 gives NaN rather than an exception.
            return currentStage / TotalStages;
        }

        public virtual TimeSpan ElapsedTime()
        {
            return new TimeSpan();
        }

        internal void ChangeTotalStages(int value)
        {
            TotalStages += value;
        }
    }

    internal class LoadingEstimator : ProgressEstimator
    {
        DataSpace dataSpace;
        /// <summary>
        /// All dimensions together weigh one stage: with 4 dimensions, each update adds 0.25.
        /// </summary>
        double dimensionStage;
        double previousInterval;

        void CollectMeasures()
        {
            for (int i = 0; i < dataSpace.LoadedMeasures; i++)
            {
                MeasureEstimator m = new MeasureEstimator(dataSpace.Measures[i],
                    dataSpace.DefaultDateDimension == null ? 1 : dataSpace.DefaultDateDimension.SourceBaseDates.Count);
                TotalStages += m.TotalStages;
            }
        }

        void CollectDimensions()
        {
            dimensionStage = 1.0 / dataSpace.LoadedDimensions;
            TotalStages = 1.0;  //collecting points for dimensions is done in m seconds, so mesasures are more important.
        }

        internal LoadingEstimator(DataSpace dataSpace)
        {
            this.dataSpace = dataSpace;
            currentStage = 0;
            TotalStages = 0;
            CollectDimensions();
            CollectMeasures();
            dataSpace = null;   //release reference.
            initialDate = DateTime.Now;
            previousInterval = 0;
        }

        internal override void Dispose()
        {
            dataSpace = null;   //release reference.
        }

        /// <summary>
        /// A dimension step adds its fraction of a stage, and any other step adds one whole stage.
        /// </summary>
        internal override void Update(bool isDimension)
        {
            currentStage += isDimension ? dimensionStage : 1;
        }

        /// <summary>
        /// Treats the time since the previous call as the cost of one stage and smooths it by
        /// averaging with the earlier value, with a floor of 360 ms. Example: previous 0, 1000 ms
        /// elapsed gives 500 ms; with 10 stages and 4 done, 500×6 ms is 3 s, plus 2 s, so 5 s. With
        /// no stage done it returns 2 s.
        /// </summary>
        public override TimeSpan EstimateTime()
        {
            DateTime current = DateTime.Now;
            TimeSpan current_interval = current.Subtract(initialDate);
            initialDate = current;
            double milisecs = current_interval.TotalMilliseconds;

            if (milisecs < 360) milisecs = 360;
            previousInterval += milisecs;
            previousInterval *= 0.5;
            if (previousInterval < 360) previousInterval = 360;
            double result = (currentStage == 0 ? 0 : previousInterval * (TotalStages - currentStage)) * .001;
            return new TimeSpan(0, 0, (int)result + 2);
        }

        class MeasureEstimator
        {
            internal int TotalStages;

            internal MeasureEstimator(MeasureSpace measure, int defaultDatePoints)
            {
                // A measure whose first column references a dimension grouped as Date uses that
                // dimension's date count instead of the default.
                int points = defaultDatePoints;
                if (measure.DimensionCount > 0)
                {
                    DimensionSpace ds = measure.Columns[0].ReferenceSpace as DimensionSpace;
                    if (ds != null && ds.GroupIdStr == "Date")
                        points = ds.SourceBaseDates.Count;
                }

                // Example: 12 date points and 2 preloaders give 24 stages before any column is
                // counted.
                TotalStages += points * (measure.PreLoader == null ? 0 : measure.PreLoader.Count);

                //  markieren
                for (int i = 0; i < measure.LoadedColumns; i++)
                {
                    ColumnBase c = measure.Columns[i];
                    if (c.Variable != null)
                        c.Variable.Status = VariableDescriptor.VariableDescryptorStatus.variableIsReady;
                }

                // First-stage columns (no formula, positive variable id) are collected first, and
                // each adds one stage per date point. The status is checked as each column is
                // reached.
                for (int i = 0; i < measure.LoadedColumns; i++)
                {
                    ColumnBase c = measure.Columns[i];
                    if (c.Variable != null && c.Variable.Status == VariableDescriptor.VariableDescryptorStatus.variableIsReady &&
                        c.Formula == null && c.Variable.VariableId > 0 && c.LoadOnFirstStage)
                    {
                        DataSpaceDBManager.CollectColumnsForLoad(measure, i);
                        TotalStages += points;
                    }
                }
                for (int i = 0; i < measure.LoadedColumns; i++)
                {
                    ColumnBase c = measure.Columns[i];
                    if (c.Variable != null && c.Variable.Status == VariableDescriptor.VariableDescryptorStatus.variableIsReady &&
                        c.Formula == null && c.Variable.VariableId > 0 && !c.LoadOnFirstStage)
                    {
                        DataSpaceDBManager.CollectColumnsForLoad(measure, i);
                        // Columns loaded later add one stage when their variable has no
                        // granularity, and one stage per date point otherwise.
                        TotalStages +=
                            c.Variable.Granularity == Types.Time.Granularity.GranularityNone
                            ? 1
                            : points;
                    }
                }
            }
        }
    }

    internal class SavingEstimator : ProgressEstimator
    {
        DataSpace dataSpace;

        void CollectMeasures()
        {
            for (int i = 0; i < dataSpace.LoadedMeasures; i++)
            {
                MeasureSpace ms = dataSpace.Measures[i];
                int points = dataSpace.DefaultDateDimension == null ? 1 : dataSpace.DefaultDateDimension.SourceBaseDates == null
                    ? 1 : dataSpace.DefaultDateDimension.SourceBaseDates.Count;
                MeasureEstimator m = new MeasureEstimator(ms, points);
                TotalStages += m.TotalStages;
            }
        }

        internal SavingEstimator(DataSpace dataSpace)
        {
            this.dataSpace = dataSpace;
            currentStage = 0;
            TotalStages = 0;
            CollectMeasures();
            dataSpace = null;   //release reference.
            initialDate = DateTime.Now;
        }

        internal override void Dispose()
        {
            dataSpace = null;   //release reference.
        }

        internal override void Update(bool isDimension)
        {
            // Every step counts as one stage, whether or not it is a dimension.
            currentStage++;
        }

        /// <summary>
        /// Linear extrapolation from the start time: elapsed × (total/done − 1). Example: 10 s
        /// elapsed with 4 of 20 stages done gives 40 s. It returns zero before any stage is done.
        /// </summary>
        public override TimeSpan EstimateTime()
        {
            DateTime current = DateTime.Now;
            TimeSpan elapsedTime = current.Subtract(initialDate);

            return new TimeSpan(currentStage == 0 ? 0 : (long)(elapsedTime.Ticks * (TotalStages / currentStage - 1)));
        }

        class MeasureEstimator
        {
            internal int TotalStages;

            /// <summary>
            /// defaultDatePoints is not used; each saveable column counts as exactly one stage.
            /// </summary>
            internal MeasureEstimator(MeasureSpace measure, int defaultDatePoints)
            {
                //  markieren
                for (int i = 0; i < measure.LoadedColumns; i++)
                {
                    ColumnBase c = measure.Columns[i];
                    if (c.Variable != null)
                        c.Variable.Status = VariableDescriptor.VariableDescryptorStatus.variableIsReady;
                }

                //  final
                for (int i = 0; i < measure.LoadedColumns; i++)
                {
                    ColumnBase c = measure.Columns[i];
                    // A column counts only when its variable has a single-period date description,
                    // the column can be saved, and its granularity is not string.
                    if (c.Variable != null && c.Variable.Status == VariableDescriptor.VariableDescryptorStatus.variableIsReady &&
                        c.Variable.DateDescription.IsSinglePeriod && c.CanSave &&
                        c.Variable.Granularity != Types.Time.Granularity.GranularityString)
                    {
                        DataSpaceDBManager.CollectColumnsForLoad(measure, i);
                        TotalStages++;
                    }
                }
            }
        }
    }
}
