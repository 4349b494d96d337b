/*
 * Treats a list of fields and their child Fields collections as one tree, walked depth-first with
 * each parent before its children. FindById returns the first match in that order. GetSequencer
 * returns the largest Id in the tree, or the seed if that is larger. SetSequencer gives
 * consecutive Ids after the seed to fields whose Id is 0, and ToList flattens the tree in the same
 * order.
 */
using System.Collections.Generic;
using System.Linq;

namespace CyraVex.Document.Template.ExternalFormatedDocument
{
    public class ExternalFieldCollection : List<ExternalField>
    {
        public ExternalField FindById(int id)
        {
            foreach (ExternalField field in this)
            {
                if (field.Id == id)
                    return field;
                ExternalField ret = field.Fields.FindById(id);
                if (ret != null)
                    return ret;
            }
            return null;
        }

        internal int GetSequencer(int sequencer)
        {
            foreach (ExternalField field in this)
            {
                if (field.Id > sequencer)
                    sequencer = field.Id;
                sequencer = field.Fields.GetSequencer(sequencer);
            }
            return sequencer;
        }

        internal int SetSequencer(int sequencer)
        {
            foreach (ExternalField field in this)
            {
                // Passing GetSequencer's result keeps new Ids above existing ones; for example,
                // Ids 3, 0 and a child 0 with seed 3 become 3, 4 and 5, and the method returns 5.
                if (field.Id == 0)
                    field.Id = ++sequencer;
                sequencer = field.Fields.SetSequencer(sequencer);
            }
            return sequencer;
        }

        private void ToArray(List<ExternalField> list)
        {
            foreach (ExternalField field in this)
            {
                list.Add(field);
                if (field.Fields.Count > 0)
                    field.Fields.ToArray(list);
            }
        }

        public List<ExternalField> ToList()
        {
            List<ExternalField> ret = new List<ExternalField>();
            ToArray(ret);
            return ret;
        }
    }
}
