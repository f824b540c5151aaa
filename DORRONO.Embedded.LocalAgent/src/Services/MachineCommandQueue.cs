/*
 * Runs machine commands one at a time. Each top-level call moves to the thread pool, waits on a
 * single-slot gate, and runs its delegate, while the caller awaits the result under its own token
 * and an optional timeout. An async-local depth counter marks code running inside a command body,
 * so a call made from there runs inline instead of waiting on the gate its outer command holds. On
 * timeout or caller cancellation the caller stops waiting while the command may keep running;
 * continuations then log late failures and dispose the cancellation sources once it ends. The
 * synchronous Enqueue overloads block on this async path.
 */
using Microsoft.Extensions.Logging;

namespace DORRONO.Embedded.LocalAgent.Services
{
    public sealed class MachineCommandQueue
    {
        private readonly ILogger<MachineCommandQueue>? _logger;
        /// <summary>
        /// Above zero only in the execution flow of a running command body; EnqueueAsync reads it
        /// first to pick the inline path.
        /// </summary>
        private readonly AsyncLocal<int> _activeCommandDepth = new();
        /// <summary>
        /// Admits one top-level command at a time; held until the command body itself finishes.
        /// </summary>
        private readonly SemaphoreSlim _commandGate = new(1, 1);

        public MachineCommandQueue(ILogger<MachineCommandQueue>? logger = null)
        {
            _logger = logger;
        }

        /// <summary>
        /// Nested calls run inline. Otherwise the method builds the command token (the caller's
        /// token alone, or linked with a timeout source) and awaits the gated thread-pool run. A
        /// timeout surfaces as a TimeoutException naming the command, and caller cancellation as
        /// the original OperationCanceledException.
        /// </summary>
        public async Task<T> EnqueueAsync<T>(
            string commandName,
            Func<CancellationToken, Task<T>> command,
            CancellationToken cancellationToken,
            TimeSpan? timeout = null)
        {
            ArgumentException.ThrowIfNullOrWhiteSpace(commandName);
            ArgumentNullException.ThrowIfNull(command);
            // A null timeout compares false here, so null means no limit, while zero or negative
            // spans are rejected.
            if (timeout <= TimeSpan.Zero)
                throw new ArgumentOutOfRangeException(nameof(timeout), "Timeout must be greater than zero.");

            // Inside a command body the outer command already holds the gate, so waiting on it
            // here would never finish; the nested call runs directly in the caller's flow.
            if (_activeCommandDepth.Value > 0)
                return await ExecuteNestedCommandAsync(commandName, command, cancellationToken).ConfigureAwait(false);

            var stopwatch = System.Diagnostics.Stopwatch.StartNew();
            // This timer starts now with the same span later given to WaitAsync, so for a 5-second
            // timeout both the command token and the caller's wait give up at about 5 seconds.
            var timeoutCancellation = timeout is null ? null : new CancellationTokenSource(timeout.Value);
            var commandCancellation = timeoutCancellation is null
                ? null
                : CancellationTokenSource.CreateLinkedTokenSource(
                    cancellationToken,
                    timeoutCancellation.Token);
            var commandToken = commandCancellation?.Token ?? cancellationToken;
            Task<T>? commandTask = null;
            try
            {
                // If the caller is already cancelled, no task starts and commandTask stays null,
                // which the catch and finally blocks treat as nothing to observe or wait for.
                cancellationToken.ThrowIfCancellationRequested();
                _logger?.LogDebug("Machine command {CommandName} started.", commandName);
                // Run the operation on a thread-pool thread; caller
                // cancellation still bounds the wait for its result.
                commandTask = Task.Run(
                    async () =>
                    {
                        // The gate wait uses the command token, so a timeout or caller
                        // cancellation also abandons a command still queued behind another. The
                        // wait sits outside the try, so a failed wait never releases a slot it did
                        // not take.
                        await _commandGate.WaitAsync(commandToken).ConfigureAwait(false);
                        try
                        {
                            return await ExecuteCommandBodyAsync(command, commandToken).ConfigureAwait(false);
                        }
                        finally
                        {
                            _commandGate.Release();
                        }
                    },
                    CancellationToken.None);
                // WaitAsync only ends this await; the task itself may keep running after a timeout
                // or caller cancellation.
                var result = timeout is null
                    ? await commandTask.WaitAsync(cancellationToken).ConfigureAwait(false)
                    : await commandTask.WaitAsync(timeout.Value, cancellationToken).ConfigureAwait(false);
                _logger?.LogDebug(
                    "Machine command {CommandName} completed in {DurationMs} ms.",
                    commandName,
                    stopwatch.ElapsedMilliseconds);
                return result;
            }
            catch (TimeoutException exception)
            {
                // WaitAsync's own timer can fire before the timeout source does, so cancel it
                // explicitly to signal the command token.
                timeoutCancellation?.Cancel();
                LogTimeout(commandName, stopwatch.ElapsedMilliseconds, commandTask, exception);
                ObserveCompletion(commandTask, commandName, exception);
                throw new TimeoutException($"Machine command '{commandName}' timed out.", exception);
            }
            catch (OperationCanceledException exception)
                when (timeoutCancellation?.IsCancellationRequested == true
                    && !cancellationToken.IsCancellationRequested)
            {
                // Reached when the timeout-linked token made the gate wait or the command throw
                // before WaitAsync's timer fired; it is reported as the same TimeoutException.
                LogTimeout(commandName, stopwatch.ElapsedMilliseconds, commandTask, exception);
                ObserveCompletion(commandTask, commandName, exception);
                throw new TimeoutException($"Machine command '{commandName}' timed out.", exception);
            }
            catch (OperationCanceledException exception) when (cancellationToken.IsCancellationRequested)
            {
                // Only the caller's own cancellation reaches here, and the original exception is
                // rethrown unchanged.
                _logger?.LogInformation(
                    exception,
                    "Machine command {CommandName} was cancelled after {DurationMs} ms.",
                    commandName,
                    stopwatch.ElapsedMilliseconds);

                ObserveCompletion(commandTask, commandName, exception);
                throw;
            }
            catch (Exception exception)
            {
                // Any other failure is logged as an error and rethrown, including one from the
                // command itself. This also covers an OperationCanceledException thrown by the
                // command while neither the caller nor the timeout had cancelled.
                _logger?.LogError(
                    exception,
                    "Machine command {CommandName} failed after {DurationMs} ms.",
                    commandName,
                    stopwatch.ElapsedMilliseconds);
                throw;
            }
            finally
            {
                stopwatch.Stop();
                // Runs on every exit, including success and the case where no task was started.
                DisposeCancellationSourcesAfterCommandCompletes(
                    timeoutCancellation,
                    commandCancellation,
                    commandTask);
            }
        }

        /// <summary>
        /// Raises the async-local depth while the delegate runs, so calls made from within it take
        /// the inline path; the finally lowers it again even when the delegate throws.
        /// </summary>
        private async Task<T> ExecuteCommandBodyAsync<T>(
            Func<CancellationToken, Task<T>> command,
            CancellationToken cancellationToken)
        {
            _activeCommandDepth.Value++;
            try
            {
                return await command(cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                _activeCommandDepth.Value--;
            }
        }

        /// <summary>
        /// Inline path for calls from inside a running command. There is no gate, thread-pool hop
        /// or timeout, only the given token and matching logging.
        /// </summary>
        private async Task<T> ExecuteNestedCommandAsync<T>(
            string commandName,
            Func<CancellationToken, Task<T>> command,
            CancellationToken cancellationToken)
        {
            var stopwatch = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                cancellationToken.ThrowIfCancellationRequested();
                _logger?.LogDebug(
                    "Machine command {CommandName} started inline inside active command.",
                    commandName);
                var result = await ExecuteCommandBodyAsync(command, cancellationToken)
                    .ConfigureAwait(false);
                _logger?.LogDebug(
                    "Machine command {CommandName} completed inline in {DurationMs} ms.",
                    commandName,
                    stopwatch.ElapsedMilliseconds);
                return result;
            }
            catch (OperationCanceledException exception) when (cancellationToken.IsCancellationRequested)
            {
                _logger?.LogInformation(
                    exception,
                    "Machine command {CommandName} was cancelled inline after {DurationMs} ms.",
                    commandName,
                    stopwatch.ElapsedMilliseconds);
                throw;
            }
            catch (Exception exception)
            {
                _logger?.LogError(
                    exception,
                    "Machine command {CommandName} failed inline after {DurationMs} ms.",
                    commandName,
                    stopwatch.ElapsedMilliseconds);
                throw;
            }
            finally
            {
                stopwatch.Stop();
            }
        }

        /// <summary>
        /// The caller's thread blocks until the async path finishes, and GetResult rethrows the
        /// original exception rather than an AggregateException. On the inline path the wrapped
        /// delegate runs before the task is returned, so the task is already complete.
        /// </summary>
        public T Enqueue<T>(
            string commandName,
            Func<T> command,
            CancellationToken cancellationToken = default,
            TimeSpan? timeout = null)
        {
            ArgumentNullException.ThrowIfNull(command);
            return EnqueueAsync(
                commandName,
                _ => Task.FromResult(command()),
                cancellationToken,
                timeout).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Adapts an Action to the Func overload through a placeholder true result, which is
        /// discarded.
        /// </summary>
        public void Enqueue(
            string commandName,
            Action command,
            CancellationToken cancellationToken = default,
            TimeSpan? timeout = null)
        {
            ArgumentNullException.ThrowIfNull(command);
            Enqueue(commandName, () =>
            {
                command();
                return true;
            }, cancellationToken, timeout);
        }

        /// <summary>
        /// Separates a command still running when the caller gave up from one already finished, for
        /// example when the timeout fired just as the command completed.
        /// </summary>
        private void LogTimeout<T>(
            string commandName,
            long durationMs,
            Task<T>? commandTask,
            Exception exception)
        {
            if (commandTask is not null && !commandTask.IsCompleted)
            {
                _logger?.LogWarning(
                    exception,
                    "Machine command {CommandName} timed out after {DurationMs} ms; SDK call may still be running.",
                    commandName,
                    durationMs);
            }
            else
            {
                _logger?.LogWarning(
                    exception,
                    "Machine command {CommandName} timed out after {DurationMs} ms.",
                    commandName,
                    durationMs);
            }
        }

        /// <summary>
        /// Attaches a continuation that logs a command failure arriving after the caller stopped
        /// waiting. It skips a fault whose exception is the very object the caller already got, and
        /// a cancelled task has no Exception, so it logs nothing.
        /// </summary>
        private void ObserveCompletion<T>(
            Task<T>? commandTask,
            string commandName,
            Exception callerException)
        {
            if (commandTask is null)
                return;

            _ = commandTask.ContinueWith(
                task =>
                {
                    var failure = task.Exception;
                    if (failure is not null
                        && !failure.InnerExceptions.Any(
                            exception => ReferenceEquals(exception, callerException)))
                    {
                        _logger?.LogWarning(
                            failure,
                            "Machine command {CommandName} failed after its caller stopped waiting.",
                            commandName);
                    }
                },
                CancellationToken.None,
                TaskContinuationOptions.ExecuteSynchronously,
                TaskScheduler.Default);
        }

        /// <summary>
        /// Disposes the sources at once when nothing can still use them, because no task started or
        /// the task already ended; otherwise disposal waits for the task to complete.
        /// </summary>
        private static void DisposeCancellationSourcesAfterCommandCompletes<T>(
            CancellationTokenSource? timeoutCancellation,
            CancellationTokenSource? commandCancellation,
            Task<T>? commandTask)
        {
            // With no timeout, both sources are null and the caller's token was used directly, so
            // nothing here is owned.
            if (timeoutCancellation is null && commandCancellation is null)
                return;

            if (commandTask is null || commandTask.IsCompleted)
            {
                commandCancellation?.Dispose();
                timeoutCancellation?.Dispose();
                return;
            }

            // The queued SDK delegate can still hold these linked tokens after
            // the caller stops waiting. Dispose the owned linked source before
            // the timeout source to avoid cancelling a completed registration.
            _ = commandTask.ContinueWith(
                _ =>
                {
                    commandCancellation?.Dispose();
                    timeoutCancellation?.Dispose();
                },
                CancellationToken.None,
                TaskContinuationOptions.ExecuteSynchronously,
                TaskScheduler.Default);
        }
    }
}
