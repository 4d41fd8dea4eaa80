/*
 * Contract for passing a predicted slope to a device and reading back TimePredict.
 */
namespace Device
{
    public interface IDeviceSlopePredict
    {
        void SetPredictedSlope(double predictedSlope);

        double TimePredict { get; }
    }
}
