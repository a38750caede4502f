/*
 * Sends notification emails while EF Core is saving, based on the entries still pending in the
 * change tracker. A new Commentary emails the linked ticket's responsible user and its creator. A
 * change of Request.StatusId emails the request's initiator with a message chosen by the new
 * status. Setting Transport.Approved to false emails the initiator of the owning request. Each
 * email is sent before base.SavingChangesAsync runs, so a save that fails afterwards does not take
 * back messages already sent. Comment author and initiator are compared with the context's current
 * user, so people are not notified of their own actions.
 */
using Accreditation.Core.Enums;
using Accreditation.Core.Models;
using Accreditation.Core.Services.System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace Accreditation.Core.DAL.Interceptors;

public class SendChangeEmailInterceptor : SaveChangesInterceptor
{
    private readonly EmailService _emailService;

    public SendChangeEmailInterceptor(EmailService emailService)
    {
        _emailService = emailService;
    }

    public override async ValueTask<InterceptionResult<int>> SavingChangesAsync(DbContextEventData eventData, InterceptionResult<int> result, CancellationToken cancellationToken = new CancellationToken())
    {
        var dbContext = (AccreditationContext)eventData.Context;

        // Only entries already in the Added state when saving begins are considered. The queries
        // inside the loop use projections into new objects, so they do not add tracked entities.
        var newEntries = dbContext
            .ChangeTracker
            .Entries()
            .Where(g => g.State == EntityState.Added);

        var user = dbContext.CurrentUser;

        foreach (var entry in newEntries)
        {
            // When no user is signed in, new comments send no email at all.
            if (entry.Entity is Commentary commentary && user is not null)
            {
                // The projection builds detached User objects holding only Id, Email and RoleId.
                // CreatedBy or Responsible is null when its foreign key is null. The result is
                // null if the ticket does not exist.
                var ticket = await dbContext.TechTickets
                    .Where(g => g.Id == commentary.TechTicketId)
                    .Select(g => new TechTicket()
                    {
                        Id = g.Id,
                        CreatedBy = g.CreatedById.HasValue
                            ? new User()
                            {
                                Id = g.CreatedBy.Id,
                                Email = g.CreatedBy.Email,
                                RoleId = g.CreatedBy.RoleId
                            } : null,
                        Responsible = g.ResponsibleId.HasValue
                            ? new User()
                            {
                                Id = g.Responsible.Id,
                                Email = g.Responsible.Email,
                                RoleId = g.Responsible.RoleId
                            } : null
                    })
                    .FirstOrDefaultAsync(cancellationToken);

                // If the responsible user is also the creator, that user is added twice and
                // receives two emails.
                var toUsers = new List<User>();

                if (ticket is not null)
                {
                    // The comment's author is left out of the recipients.
                    if (ticket.Responsible is not null && ticket.Responsible.Id != user.Id)
                    {
                        toUsers.Add(ticket.Responsible);
                    }

                    if (ticket.CreatedBy is not null && ticket.CreatedBy.Id != user.Id)
                    {
                        toUsers.Add(ticket.CreatedBy);
                    }

                    var theme = $"Новый комментарий по обращению №{ticket.Id}";

                    foreach (var to in toUsers)
                    {
                        // The returned value is used both as the host in the From address and as
                        // the sender's display name.
                        var sender = to.GetValidLoginUrl();

                        await _emailService.SendEmail(
                            template: "Поступило новое сообщение от Технической поддержки!<br/>" +
                                      "Для просмотра сообщения перейдите в раздел \"Техническая поддержка\" в Вашем Личном кабинете.<br/><br/>" +
                                      "Это письмо создано автоматически и не требует ответа.<br/>" +
                                      "По вопросам аккредитации транспорта:<br/>" +
                                      "transport@support.example, 8 (900) 000 00 00",
                            theme: theme,
                            fromEmail: $"info@{sender}",
                            fromDisplayName: sender,
                            toEmails: to.Email);
                    }
                }
            }
        }

        var changedEntries = dbContext
            .ChangeTracker
            .Entries()
            .Where(e => e.State == EntityState.Modified);

        foreach (var entry in changedEntries)
        {
            if (entry.Entity is Request request)
            {
                var modifiedProperties = entry.Properties.Where(property => property.IsModified);

                foreach (var property in modifiedProperties)
                {
                    var propertyName = property.Metadata.Name;

                    // With no current user, user?.Id is null, so a request that has an initiator
                    // still triggers the email. It is skipped only when the initiator is the
                    // current user, or when both are null.
                    if (propertyName == nameof(Request.StatusId) && request.InitiatorId != user?.Id)
                    {
                        var newValue = (int?)property.CurrentValue;

                        // Setting the status to null sends nothing.
                        if (newValue.HasValue)
                        {
                            var initiator = await dbContext.Users
                                .Where(g => g.Id == request.InitiatorId)
                                .Select(g => new User()
                                {
                                    Id = g.Id,
                                    Email = g.Email,
                                    RoleId = g.RoleId
                                })
                                .FirstOrDefaultAsync(cancellationToken);

                            if (initiator is not null)
                            {
                                var sender = initiator.GetValidLoginUrl();
                                var profileUrl = $"<a href=\"https://{sender}/{request.Id}\" target=\"_blank\">№{request.Id}</a>";
                                var requestInfoStr = $"Ваша заявка на аккредитацию транспортных средств {profileUrl}";
                                var requestStr = $"<a href=\"https://{sender}/{request.Id}\" target=\"_blank\">по ссылке</a>";

                                // Only four statuses have a message. Any other value gives an
                                // empty template, and the check below then suppresses the email.
                                var template = newValue switch
                                {
                                    (int) StatusEnum.AwaitsServiceDepartmentApproval =>
                                        "Уважаемый инициатор!<br/>" +
                                        $"{requestInfoStr} отправлена на согласование. Вы получите дополнительное уведомление о готовности пропуска.",
                                    (int) StatusEnum.Draft =>
                                        $"Уважаемый инициатор!<br/>{requestInfoStr} отправлена на доработку. Ознакомиться с причиной Вы можете {requestStr}.",
                                    (int) StatusEnum.Rejected =>
                                        "Уважаемый инициатор!<br/>" +
                                        $"Информируем об отказе в аккредитации транспортных средств в рамках заявки {profileUrl}.",
                                    (int) StatusEnum.Ready =>
                                        "Уважаемый инициатор!<br/>" +
                                        $"{requestInfoStr} согласована, пропуск готов к выдаче.<br/>" +
                                        "Выдача транспортных пропусков осуществляется в Центре аккредитации:<br/>" +
                                        "<strong>Пункт выдачи (ул. Примерная, 1), главный вход.</strong><br/>" +
                                        "Стойка выдачи располагается справа при входе.<br/>" +
                                        "График работы: 08:00-20:00, ежедневно.",
                                    _ => string.Empty
                                };

                                var theme = $"Изменение статуса заявки №{request.Id}";

                                string? toEmail = initiator.Email;

                                // The email is sent only when there is both a recipient address
                                // and a message.
                                if (!string.IsNullOrEmpty(toEmail) && !string.IsNullOrEmpty(template))
                                {
                                    await _emailService.SendEmail(
                                        template: template + "<br/><br/>Это письмо создано автоматически и не требует ответа.<br/>" +
                                                  "По вопросам аккредитации транспорта:<br/>" +
                                                  "transport@support.example, 8 (900) 000 00 00",
                                        theme: theme,
                                        fromEmail: $"info@{sender}",
                                        fromDisplayName: sender,
                                        toEmails: toEmail);
                                }
                            }
                        }
                    }
                }
            }

            if (entry.Entity is Transport transport)
            {
                var modifiedProperties = entry.Properties.Where(property => property.IsModified);

                foreach (var property in modifiedProperties)
                {
                    var propertyName = property.Metadata.Name;

                    // The initiator lookup runs on any change to Approved. The email itself is
                    // sent only when the new value is false.
                    if (propertyName == nameof(Transport.Approved))
                    {
                        // The InitiatorId.HasValue filter ensures the Initiator navigation exists
                        // before it is projected. With no initiator, or no matching request, the
                        // result is null.
                        var initiator = await dbContext.Requests
                            .Where(g => g.Id == transport.RequestId && g.InitiatorId.HasValue)
                            .Select(g => new User()
                            {
                                Id = g.Initiator.Id,
                                Email = g.Initiator.Email,
                                RoleId = g.Initiator.RoleId
                            })
                            .FirstOrDefaultAsync(cancellationToken);

                        // The email goes out only when Approved becomes false, an initiator was
                        // found, and that initiator is not the current user.
                        if (!(bool) property.CurrentValue! && initiator != null && initiator.Id != user?.Id)
                        {
                            var sender = initiator.GetValidLoginUrl();
                            var profileUrl = $"<a href=\"https://{sender}/{transport.RequestId}\" target=\"_blank\">" +
                                             $"№{transport.RequestId}</a>";

                            var template = $"Уважаемый инициатор!<br/>" +
                                           $"Информируем об отказе в аккредитации транспортного средства в заявке {profileUrl}.";

                            var theme = $"Отклонение транспорта по заявке №{transport.RequestId}";

                            string? toEmail = initiator.Email;

                            // Here the template is never empty, so in practice only the address
                            // decides whether the email is sent.
                            if (!string.IsNullOrEmpty(toEmail) && !string.IsNullOrEmpty(template))
                            {
                                await _emailService.SendEmail(
                                    template: template + "<br/><br/>Это письмо создано автоматически и не требует ответа.<br/>" +
                                              "По вопросам аккредитации транспорта:<br/>" +
                                              "transport@support.example, 8 (900) 000 00 00",
                                    theme: theme,
                                    fromEmail: $"info@{sender}",
                                    fromDisplayName: sender,
                                    toEmails: toEmail);
                            }
                        }
                    }
                }
            }
        }

        return await base.SavingChangesAsync(eventData, result, cancellationToken);
    }
}
