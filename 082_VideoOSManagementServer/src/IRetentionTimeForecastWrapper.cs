using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Used for encapsulating the retention time trend forecast calculation.
    /// </summary>
    public interface IRetentionTimeForecastWrapper
    {
        /// <summary>
        /// Calculates the forecast of when the retentiontier limit will be hit based on historical data.
        /// </summary>
        /// <param name="historicalData">Array of <see cref="RetentionTimeHistoricalData"/></param>
        /// <param name="storageSize">bytes reserved from the recording storage</param>
        /// <param name="forecastPeriod">ForecastPeriod used when calculating the future timestamp forecast.</param>
        /// <returns>TimeSpan of the duration until this storage will be full. 
        /// If the limit will not be hit TimeSpan.MaxValue will be returned.</returns>
        TimeSpan CalculateRetentionTimeLimitHit(RetentionTimeHistoricalData[] historicalData, long storageSize, TimeSpan forecastPeriod);

        /// <summary>
        /// Calculates forecast points based on the historicalData
        /// </summary>
        /// <param name="historicalData">Array of <see cref="RetentionTimeHistoricalData"/></param>
        /// <param name="forecastPeriod">ForecastPeriod used when calculating the future timestamp forecast.</param>
        /// <returns>IEnumerable of <see cref="Point">points</see> containing the forecast along the time axis.</returns>
        IEnumerable<Point> CalculateForecastLinear(RetentionTimeHistoricalData[] historicalData, TimeSpan forecastPeriod);

        /// <summary>
        /// Reads the sample count from the forecast engine.
        /// </summary>
        /// <param name="historicalData">Array of <see cref="RetentionTimeHistoricalData"/></param>
        /// <param name="forecastPeriod">ForecastPeriod used when calculating the future timestamp forecast.</param>
        /// <returns>The sample count used to calculate the forecast with. </returns>
        int GetForecastSampleCount(RetentionTimeHistoricalData[] historicalData, TimeSpan forecastPeriod);

        /// <summary>
        /// Takes an array of <see cref="RetentionTimeHistoricalData"/> and reduces and filles in data points to a point every second starting 
        /// at the first occurence in the data.
        /// </summary>
        /// <param name="historicalData">Array of <see cref="RetentionTimeHistoricalData"/></param>
        /// <returns>IEnumerable of <see cref="Point">points</see> to be used when calculating a forecast.</returns>
        IEnumerable<Point> GeneratingRobustData(RetentionTimeHistoricalData[] historicalData);
        
        /// <summary>
        /// Calculates point where RetentionTimeHistoricalData has no entry (value==null) base on interpolation.
        /// </summary>
        /// <param name="current"><see cref="RetentionTimeHistoricalData"/>for which the value needs to be calculated.</param>
        /// <param name="previousValue"><see cref="RetentionTimeHistoricalData"/>last available value before the missing value or data with Value=0 if missing value is first occurance.</param>
        /// <param name="nextValue"><see cref="RetentionTimeHistoricalData"/>first available value after the missing value. </param>
        /// <returns></returns>
        double Interpolate(RetentionTimeHistoricalData current, RetentionTimeHistoricalData previousValue, RetentionTimeHistoricalData nextValue);

        /// <summary>
        /// Finds the next RetentionTimeHistoricalData with a value larger than 0.
        /// </summary>
        /// <param name="historicalData">Array of <see cref="RetentionTimeHistoricalData"/></param>
        /// <param name="from">The current start point of the calculation.</param>
        /// <returns>Returns the next available data with a value larger than 0.</returns>
        RetentionTimeHistoricalData FindNextNonzero(RetentionTimeHistoricalData[] historicalData, int from);

        /// <summary>
        /// Calculates the linear regression parameters for a set of points.
        /// </summary>
        /// <param name="points">IEnumerable of <see cref="Point">points</see> to fit.</param>
        /// <returns>The <see cref="LinearParameters"/> of the fitted line.</returns>
        LinearParameters LinearRegression(IEnumerable<Point> points);

        /// <summary>
        /// Calculates the standard error of a linear estimate compared to the historical data.
        /// </summary>
        /// <param name="linearEstimate">The <see cref="LinearParameters"/> of the estimate.</param>
        /// <param name="historicalData">IEnumerable of <see cref="Point">points</see> to compare with.</param>
        /// <returns>The standard error.</returns>
        double CalculateStandardError(LinearParameters linearEstimate, IEnumerable<Point> historicalData);
    }
}
