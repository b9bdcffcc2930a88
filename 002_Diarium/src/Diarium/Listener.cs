using AndroidX.Media3.Transformer;
using System.Threading.Tasks;

namespace Diarium;

/*
    A basic Media3 Transformer.Listener implementation that uses TaskCompletionSource
    to expose the export result as an awaitable task.
*/
sealed class Listener(TaskCompletionSource<ExportResult> tcs) : Java.Lang.Object, Transformer.IListener
{
    /// <summary>
    /// SetResult throws if the task already finished, so each listener must serve one export only.
    /// </summary>
    public void OnCompleted(Composition composition, ExportResult exportResult) => tcs.SetResult(exportResult);
    public void OnError(Composition composition, ExportResult exportResult, ExportException exportException) => tcs.SetException(exportException);
    /// <summary>
    /// Fallbacks do not end the export, so the task stays pending.
    /// </summary>
    public void OnFallbackApplied(Composition composition, TransformationRequest originalTransformationRequest, TransformationRequest fallbackTransformationRequest) { }
}
