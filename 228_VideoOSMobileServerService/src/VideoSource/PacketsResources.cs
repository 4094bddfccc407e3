/*
 * Declares a callback delegate that receives one untyped object, which handlers must cast
 * themselves.
 */
using System;

namespace VideoOS.Mobile.Server.Service.VideoSource
{
    public delegate void OnFailCallback(Object data);
}
