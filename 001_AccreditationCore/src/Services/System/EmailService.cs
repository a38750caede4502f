/*
 * Builds an HTML MailMessage from the subject and body it is given and sends it through an
 * SmtpClient aimed at the configured host and port. Only after the send completes does it write an
 * EmailLog row, using a fresh context from the factory.
 */
using Accreditation.Core.Config;
using Accreditation.Core.DAL;
using Accreditation.Core.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;

using System.Net.Mail;

namespace Accreditation.Core.Services.System;

/// <summary>
/// Sends HTML letters over SMTP to the configured host and port, then logs each letter in
/// EmailLogs. toEmails may hold several addresses separated by commas.
/// </summary>
public class EmailService(IOptions<EmailConfig> config, IDbContextFactory<AccreditationContext> contextFactory)
{
    public Task SendEmail(string template, string theme, string fromEmail, string fromDisplayName, string toEmails)
        => SendEmail(template, theme, [], fromEmail, fromDisplayName, toEmails);

    public async Task SendEmail(string template, string theme, List<Attachment> attachments, string fromEmail,
        string fromDisplayName, string toEmails)
    {
        using var message = new MailMessage
        {
            From = new MailAddress(fromEmail, fromDisplayName),
            Subject = theme,
            Body = template,
            IsBodyHtml = true
        };
        // MailAddressCollection.Add parses a comma-separated list, so one string can name several
        // recipients. A malformed address throws here, before anything is sent.
        message.To.Add(toEmails);
        attachments.ForEach(message.Attachments.Add);

        using var client = new SmtpClient(config.Value.Host, config.Value.Port);
        await client.SendMailAsync(message);

        // The log row is written only after SendMailAsync returns, so a failed send throws and
        // leaves no EmailLog.
        await using var context = await contextFactory.CreateDbContextAsync();
        context.EmailLogs.Add(new EmailLog { CreatedOn = DateTime.UtcNow, Theme = theme, Text = template, Email = toEmails });
        await context.SaveChangesAsync();
    }
}
