/*
 * Numeric CUDA category codes: camera 1, disk 2, system 3.
 */
namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public enum CUDAType : int
    {
        Camera = 1,
        Disk = 2,
        System = 3
    }
}
