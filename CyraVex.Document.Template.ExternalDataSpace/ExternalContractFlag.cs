/*
 * Decodes and edits bits of an integer contract flag. Bits 1 and 2 mark root input and output, and
 * bits 4 and 8 mark single-hierarchy input and output. Bit 16 marks a boolean or an enforced
 * array, 32 marks required and 64 marks hidden.
 */
namespace CyraVex.Document.Template.ExternalDataSpace
{
  using CyraVex.DataEngine;

  public static class ExternalContractFlag
  {
    public static bool IsRootInput(int flag)
    {
      return (flag & 1) > 0;
    }

    public static bool IsRootOutput(int flag)
    {
      return (flag & 2) > 0;
    }

    public static bool IsSingleHierarchyInput(int flag)
    {
      return (flag & 4) > 0; 
    }

    public static bool IsSingleHierarchyOutput(int flag)
    {
      return (flag & 8) > 0; 
    }

    /// <summary>
    /// Returns the low four bits, 0 to 15, which ExternalMacro reads as an array element type.
    /// </summary>
    public static int GetType(int flag)
    {
      return flag & 15;
    }

    public static bool IsBoolean(int flag)
    {
      return (flag & 16) > 0;
    }

    public static bool IsEnforcedArray(int flag)
    {
      return (flag & 16) > 0;
    }
    
    public static bool IsRequired(int flag)
    {
      return (flag & 32) > 0;
    }

    public static bool IsHidden(int flag)
    {
      return (flag & 64) > 0;
    }

    public static int SetFlag(int flag, bool value, int shift)
    {
      int mask = 1 << shift;

      return (flag & ~mask) | (value ? mask : 0);
    }

    /// <summary>
    /// Replaces maskCount bits starting at shift with value, which must fit in maskCount bits; e.g.
    /// flag 0x7F, value 2, maskCount 2 and shift 4 give mask 0x30 and result 0x6F.
    /// </summary>
    public static int SetFlag(int flag, int value, int maskCount, int shift)
    {
      int mask = 0;

      for (int i = 0; i < maskCount; i++)
        mask = (mask << 1) | 1;

      mask <<= shift;
      value <<= shift;

      return (flag & ~mask) | value;
    }
  }
}
