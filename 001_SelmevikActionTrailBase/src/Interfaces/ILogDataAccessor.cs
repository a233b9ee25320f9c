/*
 * Contract for storing and querying log entries, along with their comments, tags and stars, for
 * both action trail and audit entries. Paged list methods return one page and report the total
 * through an out parameter.
 */
using System;
using System.Collections.Generic;
using Selmevik.ActionTrail.Base;

namespace Selmevik.ActionTrail.Base.Interfaces
{
    public interface ILogDataAccessor
    {
        ActionTrailLogEntry AddLogEntry(ActionTrailLogEntry newLogEntry);

        void DeleteLogEntry(long logEntryId);

        void StarLogEntry(long logEntryId, string username);

        ActionTrailLogEntry GetLogEntryById(long logEntryId);

        LogEntryComment AddLogEntryComment(LogEntryComment newComment);

        LogEntryComment EditLogEntryComment(LogEntryComment comment);

        void DeleteLogEntryComment(long commentId);

        /// <summary>
        /// Reports the total as a count of comments, unlike the entry list methods, which report
        /// totalPages.
        /// </summary>
        List<LogEntryComment> ListLogEntryComments(uint page, uint pageSize, bool newFirst, long logEntryId, out uint totalCount);

        void AddLogEntryTag(long logEntryId, string newTag);

        void RemoveLogEntryTag(long logEntryId, string tagToRemove);

        /// <summary>
        /// Conjunctions give one value per key and disjunctions a list per key, the same shapes as
        /// ConjunctionFilter and DisjunctionFilter.
        /// </summary>
        List<ActionTrailLogEntry> ListLogEntries(
            uint page, uint pageSize, out uint totalPages,
            Dictionary<string, string> conjuctions,
            Dictionary<string, List<string>> disjunctions,
            string searchString,
            string sortProperty,
            bool sortAscending,
            bool searchStarred,
            bool showOnlyCommented,
            bool truncateMessage,
            string username,
            string[] userRoles,
            DateTime? fromDate,
            DateTime? toDate);

        /// <summary>
        /// Same query as the overload above, with an added orSearch flag at the end.
        /// </summary>
        List<ActionTrailLogEntry> ListLogEntries(
            uint page, uint pageSize, out uint totalPages,
            Dictionary<string, string> conjuctions,
            Dictionary<string, List<string>> disjunctions,
            string searchString,
            string sortProperty,
            bool sortAscending,
            bool searchStarred,
            bool showOnlyCommented,
            bool truncateMessage,
            string username,
            string[] userRoles,
            DateTime? fromDate,
            DateTime? toDate,
            bool orSearch);

        List<ActionTrailLogEntry> ListScheduledTaskRunLogEntry(string scheduledTaskRunId);

        AuditLogEntry AddLogEntry(AuditLogEntry newAuditLogEntry);

        /// <summary>
        /// Overloads by entry type are chosen at compile time. An ActionTrailLogEntry held in a
        /// LogEntryBase variable goes to this overload, not the typed one.
        /// </summary>
        LogEntryBase AddLogEntry(LogEntryBase newLogEntry);

        AuditLogEntry GetAuditLogEntryById(long logEntryId);

        /// <summary>
        /// Takes AuditFilter arrays rather than dictionaries, so each condition carries its own
        /// operator and values.
        /// </summary>
        List<AuditLogEntry> ListAuditLogEntries(
            uint page,
            uint pageSize,
            out uint totalPages,
            AuditFilter[] conjuctions,
            AuditFilter[] disjunctions,
            string sortProperty,
            bool sortAscending,
            bool truncateMessage);
    }
}
