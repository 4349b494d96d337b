/*
 * Serializable holder for a command's text, its parameter array and a timeout; the properties
 * store and return values as given, with no checks and no defaults beyond null and zero.
 */
using System;

namespace CyraVex.Types.Data.Service {
  [Serializable]
  public class DataCommand {
    private string commandText;
    private DataParameter[] parameters;
    private int commandTimeout;

    public string CommandText {
      get { return commandText; }
      set { commandText = value; }
    }

    public DataParameter[] Parameters {
      get { return parameters; }
      set { parameters = value; }
    }

    public int CommandTimeout {
      get { return commandTimeout; }
      set { commandTimeout = value; }
    }
  }
}
