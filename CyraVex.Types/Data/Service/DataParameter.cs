/*
 * Serializable holder for one command parameter: its name, type, size and value. The type is a
 * plain int rather than an enum, so any number is stored unchecked, and Value may hold any object.
 */
using System;

namespace CyraVex.Types.Data.Service {

  [Serializable]
  public class DataParameter {
    private string parameterName;
    private int dbType;
    private int size;
    private object value;

    public string ParameterName {
      get { return parameterName; }
      set { parameterName = value; }
    }

    public int DbType {
      get { return dbType; }
      set { dbType = value; }
    }

    public int Size {
      get { return size; }
      set { size = value; }
    }

    public object Value {
      get { return this.value; }
      set { this.value = value; }
    }
  }
}
