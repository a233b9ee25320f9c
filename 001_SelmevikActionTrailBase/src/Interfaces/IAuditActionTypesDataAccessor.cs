/*
 * Contract to list audit action types and to update one, returning an AuditActionType.
 */
namespace Selmevik.ActionTrail.Base.Interfaces
{
    public interface IAuditActionTypesDataAccessor
    {
        AuditActionType[] ListAuditActionTypes();

        AuditActionType UpdateAuditActionType(AuditActionType auditActionType);
    }
}
