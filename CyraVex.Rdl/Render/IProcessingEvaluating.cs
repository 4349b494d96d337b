namespace CyraVex.Rdl.Render
{
    public delegate void ProgressEvaluatingDelegate(object sender, int stage, string stageMessage);

    /// <summary>A long job (evaluation, export) that reports its progress and can be stopped.</summary>
    public interface IProcessingEvaluating
    {
        event ProgressEvaluatingDelegate ProgressEvaluating;
        void StopEvaluation();
    }
}
