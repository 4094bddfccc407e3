/*
 * Keeps the last processed message sequence number, with an initialize step, a getter and an
 * update.
 */
namespace VideoOS.Platform.Common.MessageClient;

internal interface ILastProcessedMessageSequence
{
    void Initialize();

    int GetLastProcessedMessageSequence();

    void UpdateLastProcessedMessageSequence(int newSequence);
}
