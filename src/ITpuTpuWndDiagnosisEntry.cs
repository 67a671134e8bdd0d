/*
 * Contract with two read-only text properties and a Check method returning a bool.
 */
namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
    public interface ITpuTpuWndDiagnosisEntry
    {
        string CheckText { get; }

        string ErrorDetails { get; }

        bool Check();
    }
}
