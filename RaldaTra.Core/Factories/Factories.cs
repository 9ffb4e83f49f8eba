/*
 * Creates conversation message objects and Polly retry policies for push registration. CoreModule
 * binds both factories as singletons.
 */
using System;
using Polly;
using Polly.Retry;

namespace RaldaTra.Core.Factories
{
    public interface IModelFactory
    {
        ConversationMessage CreateConversationMessage(string id);
    }

    public class ModelFactory : IModelFactory
    {
        public ConversationMessage CreateConversationMessage(string id) => new ConversationMessage { Id = id };
    }

    public interface IRetryPolicyFactory
    {
        RetryPolicy CreateAndroidPushNotificationRegistrationPolicy();
    }

    /// <summary>
    /// Push registration is retried three times, waiting one, two and four seconds.
    /// </summary>
    public class RetryPolicyFactory : IRetryPolicyFactory
    {
        [Ninject.Inject]
        public ILogger Logger { get; set; }

        public TimeSpan FirstDelay { get; set; } = TimeSpan.FromSeconds(1);

        /// <summary>
        /// The delay doubles from FirstDelay on each attempt because its ticks are shifted left by
        /// attempt minus one. With the one-second default, attempts 1, 2 and 3 wait 1 s, 2 s and 4
        /// s. A failure is logged only when Logger was injected.
        /// </summary>
        public RetryPolicy CreateAndroidPushNotificationRegistrationPolicy() =>
            Policy.Handle<Exception>().WaitAndRetry(3, attempt => TimeSpan.FromTicks(FirstDelay.Ticks << (attempt - 1)),
                (ex, delay, attempt, context) => Logger?.Error($"Push registration attempt {attempt} failed, retrying in {delay.TotalSeconds}s", ex));
    }
}
