/*
 * A list of root ExternalField objects whose searches, removal, numbering, flattening and validity
 * checks walk nested Fields depth-first, visiting each field before its children.
 */
namespace CyraVex.Document.Template.ExternalDataSpace
{
  using System.Collections.Generic;

  public class ExternalFieldCollection : List<ExternalField>
  {
    /// <summary>
    /// Drops the first character and parses the rest, so "C12" finds Id 12; "C" or a non-numeric
    /// rest returns null, and the id needs at least one character.
    /// </summary>
    public ExternalField FindById(string id)
    {
      int sourceId = 0;

      return int.TryParse(id.Remove(0, 1), out sourceId) ? this.FindById(sourceId) : null;
    }

    public ExternalField FindById(int id)
    {
      foreach (ExternalField element in this)
      {
        if (element.Id == id)
          return element;
        if (element.Fields != null)
        {
          ExternalField field = element.Fields.FindById(id);
          if (field != null)
            return field;
        }
      }

      return null;
    }

    public ExternalField FindByColumnName(string fieldName)
    {
      foreach (ExternalField field in this)
      {
        if (field.ColumnName == fieldName)
        {
          return field;
        }
        
        if (field.Fields != null)
        {
          ExternalField parentField = field.Fields.FindByColumnName(fieldName);
          
          if (parentField != null)
          {
            return parentField;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// On a match the field's ColumnName is overwritten with the spelling passed in, so later exact
    /// lookups with that spelling succeed.
    /// </summary>
    internal ExternalField FindByColumnNameIgnoreCase(string fieldName)
    {
      foreach (ExternalField field in this)
      {
        if (string.Compare(field.ColumnName, fieldName, true) == 0)
        {
          field.ColumnName = fieldName;
          return field;
        }
        
        if (field.Fields != null)
        {
          ExternalField parentField = field.Fields.FindByColumnNameIgnoreCase(fieldName);
          
          if (parentField != null)
          {
            return parentField;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Removes the first occurrence, trying this list before any nested one, and reports whether
    /// anything was removed.
    /// </summary>
    public bool RemoveFromStructure(ExternalField field)
    {
      bool removed = this.Remove(field);

      if (!removed)
      {
        foreach (ExternalField element in this)
        {
          if (element.Fields != null)
          {
            if (element.Fields.RemoveFromStructure(field))
            {
              return true;
            }
          }
        }
      }

      return removed;
    }

    /// <summary>
    /// Returns the largest Id in the tree, or the seed if none is larger; passing the result to
    /// SetSequencer keeps new Ids above existing ones.
    /// </summary>
    internal int GetSequencer(int sequencer)
    {
      foreach (ExternalField element in this)
      {
        if (element.Id > sequencer)
        {
          sequencer = element.Id;
        }

        if (element.Fields != null)
        {
          sequencer = element.Fields.GetSequencer(sequencer);
        }
      }

      return sequencer;
    }

    /// <summary>
    /// Gives each field with Id 0 the next number in visiting order and returns the last number
    /// used; e.g. seed 10 and Ids 0, 5, 0 become 11, 5, 12, and 12 is returned.
    /// </summary>
    internal int SetSequencer(int sequencer)
    {
      foreach (ExternalField element in this)
      {
        if (element.Id == 0)
          element.Id = ++sequencer;

        if (element.Fields != null)
        {
          sequencer = element.Fields.SetSequencer(sequencer);
        }
      }

      return sequencer;
    }

    private void ToArray(List<ExternalField> list)
    {
      foreach (ExternalField field in this)
      {
        list.Add(field);
        if (field.Fields != null && field.Fields.Count > 0)
          field.Fields.ToArray(list);
      }
    }

    /// <summary>
    /// Flattens the tree into a new list, each parent followed by its descendants.
    /// </summary>
    public List<ExternalField> ToList()
    {
      List<ExternalField> ret = new List<ExternalField>();
      ToArray(ret);
      return ret;
    }

    /// <summary>
    /// Marks fields without a column name as valid sources and fields with one as invalid,
    /// throughout the tree.
    /// </summary>
    internal void Invalidate()
    {
      foreach (ExternalField field in this)
      {
        field.IsValidSource = field.ColumnName == null;

        if (field.Fields != null)
        {
          field.Fields.Invalidate();
        }
      }
    }

    /// <summary>
    /// True only when every field and all its descendants are valid sources; an empty collection is
    /// true.
    /// </summary>
    internal bool IsValidSource
    {
      get
      {
        foreach (ExternalField field in this)
        {
          bool valid = field.IsValidSource;

          if (valid && field.Fields != null)
          {
            valid = field.Fields.IsValidSource;
          }

          if (!valid)
          {
            return false;
          }
        }

        return true;
      }
    }
  }
}
