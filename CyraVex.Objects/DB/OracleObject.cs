/*
 * Supplies Oracle versions of the object queries used by DbObject, written with :name bind
 * parameters and Oracle's BitAnd and NVL. {0} is a format placeholder inside the table names. Each
 * query joins the object rights for the bound user and keeps a row only when bit 1 of the rights
 * is set. A missing rights row counts as 255, so that row always passes.
 */
using System;
using CyraVex.Client;
using CyraVex.Types.Data;
using CyraVex.DB.Common;
using CyraVex.Log;
using System.Data.Common;

namespace CyraVex.Objects.DB
{
    class OracleObject : DbObject
    {
        internal OracleObject(CyraVexConnection connection)
            : base(connection)
        {
        }

        internal override string SelectObjectsByDimension
        {
            get
            {
                // Besides the rights filter, objects with GroupId 0 are excluded.
                return
                    "SELECT o.Id, o.GroupId, o.IdStr, o.Name FROM Object{0} o LEFT OUTER JOIN " +
                    " ObjectRights{0} org ON o.Id = org.ObjectId AND org.UserId = :userId WHERE BitAnd(NVL(org.Rights, 255) , 1) = 1 AND o.GroupId <> 0";
            }
        }

        internal override string SelectObjectRelationsByDimension
        {
            get
            {
                // Only relations with RelationType 0 are returned.
                return "SELECT orl.ObjectId, orl.ParentObjectId FROM ObjectRelation{0} orl LEFT OUTER JOIN ObjectRights{0} or2 ON orl.ObjectId = or2.ObjectId AND or2.UserId = :userId WHERE BitAnd(NVL(or2.Rights, 255) , 1) = 1 AND orl.RelationType = 0";
            }
        }

        internal override string SelectObjectsByGroup
        {
            get
            {
                // Matches objects whose group belongs to the bound dimension and has the bound
                // group IdStr.
                return
                    "SELECT o.Id, o.GroupId, o.IdStr, o.Name FROM Object{0} o JOIN GroupOra g ON o.GroupId = g.Id" +
                    " LEFT OUTER JOIN  ObjectRights{0} orl ON o.Id = orl.ObjectId AND orl.UserId = :userId WHERE BitAnd(NVL(orl.Rights, 255) , 1) = 1 AND g.DimensionId = :dimensionId AND g.IdStr = :groupIdStr";
            }
        }

        internal override string SelectObjectByIdStr
        {
            get
            {
                // Looks up one object by its IdStr, still subject to the rights filter.
                return
                    "SELECT o.Id, o.GroupId, o.Name FROM Object{0} o LEFT OUTER JOIN " +
                    " ObjectRights{0} orl ON o.Id = orl.ObjectId AND orl.UserId = :userId WHERE BitAnd(NVL(orl.Rights, 255) , 1) = 1 AND o.IdStr = :idStr";
            }
        }
    }
}
