/*
 * Runs the action and swallows any exception it throws.
 */
using System;

namespace VideoOS.RemoteClient.Application.Controllers.ApplicationController;

public static class SafeRunner
{
    public static void SAFE(Action action) { try { action(); } catch {} }
}
