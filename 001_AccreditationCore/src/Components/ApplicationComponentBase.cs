/*
 * Base for authorized components: hands out one cancellation token, created on first use, and
 * cancels it when disposed.
 */
using Microsoft.AspNetCore.Authorization;

namespace Accreditation.Core.Components;

[Authorize]
public abstract class ApplicationComponentBase : Microsoft.AspNetCore.Components.ComponentBase, IDisposable
{
    private CancellationTokenSource _cancellationTokenSource;
    /// <summary>
    /// Reading after Dispose creates a new, uncancelled source, since Dispose resets the field to
    /// null.
    /// </summary>
    protected CancellationToken CancellationToken => (_cancellationTokenSource ??= new CancellationTokenSource()).Token;

    public virtual void Dispose()
    {
        if (_cancellationTokenSource == null)
        {
            return;
        }

        // Отменяем все процессы
        _cancellationTokenSource.Cancel();

        // удаляем
        _cancellationTokenSource.Dispose();
        // И обнуляем
        _cancellationTokenSource = null;
    }
}
