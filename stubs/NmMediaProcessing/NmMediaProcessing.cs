// Stand-in for the native half of VideoOS.Platform.MediaProcessing: the C++ media-processing engine
// (decoders, JPEG encoder, motion, masking, header analysers, GPU queries) and the C++ runtime and
// standard-library types it passes around. That engine cannot be had; the managed half only names
// its types, so each is an opaque native object here. Its functions are the extern declarations in
// the part's Module1, which have no implementation without the engine.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// A fixed eight opaque bytes here, whereas the Windows _EXCEPTION_POINTERS holds two pointers, one
/// to the exception record and one to the context record, so its real size follows the pointer
/// width.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct _EXCEPTION_POINTERS
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct _s__ThrowInfo
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct LanguageSupport
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct __std_exception_data
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct aa
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct ae
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct af
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct ag
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct al
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct am
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct an
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct ao
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct ap
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct cj
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct cn
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct cs
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct cv
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct cw
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct db
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct dc
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct dd
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct de
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct dk
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct dl
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct dp
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct dq
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct dr
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct ds
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct dt
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct du
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct dv
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct dw
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct dx
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct ea
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct eb
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct ec
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct ee
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct eg
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct em
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct ak
{
    private long _dummy;

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct _Bxty
    {
        private long _dummy;
    }
}

public enum Progress
{
    NotStarted
}

/// <summary>
/// This stub declares only uninitialized, while the C runtime's enum of this name also has
/// initializing and initialized.
/// </summary>
public enum __scrt_native_startup_state
{
    uninitialized
}

public enum streamAnalyserErrorCode_t
{
    noError = 0,
    invalidFrame = -3030
}

namespace NmBuffers
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmUniqueBuffer
    {
        private long _dummy;
    }

}

namespace NmCommon
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmMaskType
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmOrientation
    {
        private long _dummy;
    }

}

namespace NmCountedPtr
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmInterlockedReferenceCount
    {
        private long _dummy;
    }

}

namespace NmError
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmError
    {
        private long _dummy;
    }

}

namespace NmGenericByteData
{
    public enum _GenericVideoStreamPacket_CodecTypes_e
    {
    }

    public enum _GenericVideoData_CodedPictureOrientation_e
    {
    }

    public enum _GenericVideoData_CodedFieldFormat_e
    {
    }

    public enum _GenericMetaDataStreamStreamPacket_Types_e
    {
    }

    public enum _GenericByteData_DataTypes_e
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmGenericAudioStreamDataPacket
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmGenericByteData
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmGenericByteDataBlock
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmGenericByteDataMultiPacket
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmGenericByteDataSinglePacket
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmGenericMetaDataStreamPacket
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmGenericVideoByteDataBlock
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmGenericVideoStreamDataPacket
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmRawVideoByteDataAccess
    {
        private long _dummy;
    }

}

namespace NmHardwareInformation
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmIntelInformation
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmNvidiaInformation
    {
        private long _dummy;
    }

}

namespace NmMediaProcessing
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmAlphaBlendOverlay
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmBaseImage
    {
        private long _dummy;

        public enum colorFormat_t
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmBaseMotionCheck
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmBaseOverlayTransformation
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmBasicMotionSourceInformation
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmByteDataHeaderAnalysisResult
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmByteDataHeaderSpecificAnalyzer
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmColorKeyOverlay
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmImage
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmImageColorFormatConvert
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmImageMotionDetection
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmImageResize
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmLowContrastDetection
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmMaskingDetection
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmMediaProcessingError
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmMhgHasMotionQuery
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmMhgMotionLevelQuery
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmMlgHasMotionQuery
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmMlgMotionBoundingBoxes
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmMlgMotionLevelQuery
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmMotionChecker
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmMotionHistogramGrid
    {
        private long _dummy;

        [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
        public struct MotionHistogram
        {
            private long _dummy;
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmMotionLevelGrid
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmNormalizeImage
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmOutOfFocusDetection
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmPositionParameters
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmPrivacyMaskGridDefinition
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmPrivacyMaskTransform
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmRandomAccessVideoDecoder
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmRegionMotionDetection
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmSequentialVideoDecoder
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmSimpleJPEGEncoderWrapper
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmSimpleRegionDetector
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmStandardImageAttributes
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmStreamMotionDetection
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmStreamMotionDetectionParameters
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmVideoSizeAnalysisResult
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct ImBasicMotionSourceInformation
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct ImDecoderConsumer
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct ImImageMemoryAllocation
    {
        private long _dummy;

        [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
        public struct CmPlane
        {
            private long _dummy;
        }

        [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
        public struct CmWriteablePlane
        {
            private long _dummy;
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct ImImageTransformation
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct ImMotionCheck
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct ImVideoDataAccess
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct NativeByteDataStreamAnalyzer
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct NativeVideoSizeAnalyzer
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmMotionDetectionResult
    {
        private long _dummy;

        public enum decoderImplementation_t
        {
            none,
            autoNvidia,
            onlyIntel,
            onlyNvidia,
            hardwareIntel,
            softwareIntel,
            hardwareNvidia,
            ipp = 7
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmSimpleImageRegion
    {
        private long _dummy;

        [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
        public struct CmPosition
        {
            private long _dummy;
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmVideoDecoderParameters
    {
        private long _dummy;

        public enum decoderImplementation_t
        {
            none,
            autoNvidia,
            onlyIntel,
            onlyNvidia,
            hardwareIntel,
            softwareIntel,
            hardwareNvidia,
            ipp = 7
        }
    }

}

namespace NmTimeStamp
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmTimeSpan
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct CmTimeStamp
    {
        private long _dummy;
    }

}

namespace msclr.interop.details
{
    // 069's Module1 imports this namespace; a namespace needs a type to exist.
    public struct char_buffer
    {
    }
}

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct NativeAnalyzerBase
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct NativeBlock16First
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct NativeBlock16Second
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct NativeBlock8First
    {
        private long _dummy;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct NativeBlock8Second
    {
        private long _dummy;
    }

}
