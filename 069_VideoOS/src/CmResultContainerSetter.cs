/*
 * Runs a motion region's checker against the native motion detection result container whose
 * pointer is given at construction. A null region throws ArgumentNullException before any native
 * call is made.
 */
using System;
using NmMediaProcessing;
using VideoOS.Platform.MediaProcessing;

internal class CmResultContainerSetter
{
	private unsafe CmMotionDetectionResult* m_pResultContainer;

	public unsafe CmResultContainerSetter(CmMotionDetectionResult* pResultContainer)
	{
		m_pResultContainer = pResultContainer;
	}

	public unsafe void SetResultContainer(RegionMotionDetection region)
	{
		if (region == null)
		{
			throw new ArgumentNullException();
		}
		Module1.RunMotionChecker(region.GetChecker(), m_pResultContainer);
		GC.KeepAlive(this);
	}
}
