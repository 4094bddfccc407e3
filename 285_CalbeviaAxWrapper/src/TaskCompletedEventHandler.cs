/*
 * Declares the handler signature for task completion, which receives the sender and an
 * ITaskCompletedEventArgs.
 */
namespace Calbevia.AxWrapper;

public delegate void TaskCompletedEventHandler(object sender, ITaskCompletedEventArgs args);
