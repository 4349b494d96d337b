using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.IO.Compression;
using CyraVex.Log;
using CyraVex.Compression;

namespace CyraVex.Designer.Editor
{
  public class EditorSource
  {
    private const string EDITOR_COMMENT_START = "/*";
    private const string EDITOR_COMMENT_END = "*/";
    private const int EDITOR_LINE_WIDTH = 80;

    private string formula;
    private List<Source> items;

    public string Formula
    {
      get { return formula; }
      set { formula = value; }
    }

    public List<Source> Items
    {
      get { return items; }
    }

    public EditorSource()
    {
      this.formula = string.Empty;
      this.items = new List<Source>();
    }

    public FromSourceInfo FromSource(string buffer)
    {
      FromSourceInfo info = FromSourceInfo.Ok;
      try
      {
        this.Formula = string.Empty;
        string data = string.Empty;
        bool isComment = false;
        int lines = 0;
        foreach (string s in buffer.Split(new string[] { Environment.NewLine }, StringSplitOptions.None))
        {
          if (isComment)
          {
            if (s.StartsWith(EDITOR_COMMENT_END))
              break;
            data += s;
          }
          if (s.StartsWith(EDITOR_COMMENT_START))
            isComment = true;
          if (!isComment)
            this.Formula += (lines++ > 0 ? Environment.NewLine : string.Empty) + s;
        }

        this.Items.Clear();
        
        if (!string.IsNullOrEmpty(data))
        {   
          // If `Unpack` cannot inflate the bytes, it returns them unchanged, so they are then read
          // as a raw record stream.
          BinaryReader r = new BinaryReader(new MemoryStream(Unpack(Convert.FromBase64String(data))));
          int version = r.ReadInt32();
          // This compares against the CRC that `ToSource` computed over exactly the same UTF-8
          // formula text, so any edit to the formula outside the editor sets `CrcFail`.
          bool crc = r.ReadInt32() == Crc(Encoding.UTF8.GetBytes(this.Formula));
          int type;
          // If the -1 terminator is missing, the read runs past the end and throws, which is
          // caught below and yields `Error`. Any items added before that point stay in `Items`.
          while ((type = r.ReadInt32()) != -1)
          {
            Source s = null;
            switch ((EditorContext.Type)type)
            {
              case EditorContext.Type.None:
                s = new CodeSource((EditorContext.CodeType)r.ReadInt32());
                break;
              case EditorContext.Type.Constant:
                s = new ConstantSource(r.ReadString(), (EditorContext.DataType)r.ReadInt32());
                break;
              case EditorContext.Type.Operator:
                s = new OperatorSource(r.ReadString());
                break;
              case EditorContext.Type.Comparator:
                s = new ComparatorSource(r.ReadString());
                break;
              case EditorContext.Type.Variable:
                s = new VariableSource(r.ReadString(), (EditorContext.DataType)r.ReadInt32());
                break;
              case EditorContext.Type.Function:
                s = new FunctionSource(r.ReadString());
                break;
              case EditorContext.Type.Bracket:
                s = new BracketSource((EditorContext.BracketType)r.ReadInt32());
                break;
            }
            // An unrecognised type code reads no payload and only sets `SourceError`.
            if (s != null)
            {
              // Version 1 records carry two extra length-prefixed Int32 arrays after the payload.
              // They are read only to move past them, and their values are discarded.
              if (version < 2) // Deprecated version 1
              {
                int k, l;
                {
                  k = r.ReadInt32();
                  for (int i = 0; i < k; i++)
                    r.ReadInt32();
                }
                {
                  l = r.ReadInt32();
                  for (int i = 0; i < l; i++)
                    r.ReadInt32();
                }
              }
              Items.Add(s);
            }
            else
              info |= FromSourceInfo.SourceError;
          }
          if (!crc)
            info |= FromSourceInfo.CrcFail;
        }
        else if (!string.IsNullOrEmpty(buffer))
          info = FromSourceInfo.SourceError;
      }
      catch (Exception e)
      {
        Logger.Error(e);
        info = FromSourceInfo.Error;
      }
      return info;
    }

    /// <summary>
    /// Every record is written in the same field order that `FromSource` reads it, so the two
    /// switches must change together. Strings are written length-prefixed by `BinaryWriter`.
    /// </summary>
    public string ToSource()
    {
      StringBuilder b = new StringBuilder(4096);
      b.Append(this.Formula);

      MemoryStream s = new MemoryStream();
      BinaryWriter w = new BinaryWriter(s);
      w.Write((int)2);
      // At this point `b` holds only `Formula`, so the CRC covers the formula text alone.
      w.Write(Crc(Encoding.UTF8.GetBytes(b.ToString())));
      foreach (Source source in Items)
      {
        w.Write((int)source.Type);
        // The cast is chosen by `Type`, and `Type` has a public setter. A `Type` that does not
        // match the item's subclass throws `InvalidCastException` here.
        switch (source.Type)
        {
          case EditorContext.Type.None:
            w.Write((int)((CodeSource)source).CodeType);
            break;
          case EditorContext.Type.Constant:
            w.Write(((ConstantSource)source).Value);
            w.Write((int)((ConstantSource)source).DataType);
            break;
          case EditorContext.Type.Operator:
            w.Write(((OperatorSource)source).Id);
            break;
          case EditorContext.Type.Comparator:
            w.Write(((ComparatorSource)source).Id);
            break;
          case EditorContext.Type.Variable:
            w.Write(((VariableSource)source).Id);
            w.Write((int)((VariableSource)source).DataType);
            break;
          case EditorContext.Type.Function:
            w.Write(((FunctionSource)source).Id);
            break;
          case EditorContext.Type.Bracket:
            w.Write((int)((BracketSource)source).BracketType);
            break;
        }
      }
      w.Write((int)-1);
      w.Flush();
      w.Close();

      string data = Convert.ToBase64String(Pack(s.ToArray()));
      b.Append(Environment.NewLine);
      b.Append(EDITOR_COMMENT_START);
      b.Append(Environment.NewLine);
      // Example: a 200-character Base64 string is emitted as lines of 80, 80 and 40 characters.
      for (int offset = 0; offset < data.Length; )
      {
        int n = Math.Min(EDITOR_LINE_WIDTH, data.Length - offset);
        b.Append(data.Substring(offset, n));
        b.Append(Environment.NewLine);
        offset += n;
      }
      b.Append(EDITOR_COMMENT_END);

      return b.ToString();
    }

    /// <summary>
    /// The `Crc32` instance is used as a `HashAlgorithm`, and the checksum is read from its
    /// `CrcValue` after hashing.
    /// </summary>
    private int Crc(byte[] buffer)
    {
      System.Security.Cryptography.HashAlgorithm h = new Crc32();
      h.ComputeHash(buffer);
      return ((Crc32)h).CrcValue;
    }

    private byte[] Pack(byte[] buffer)
    {
      MemoryStream os = new MemoryStream();
      DeflateStream ds = new DeflateStream(os, CompressionMode.Compress);
      ds.Write(buffer, 0, buffer.Length);
      ds.Flush();
      // Closing the stream is what writes the final deflate block. `MemoryStream.ToArray` still
      // returns the bytes after the stream is closed.
      ds.Close();
      return os.ToArray();
    }

    private byte[] Unpack(byte[] buffer)
    {
      try
      {
        MemoryStream os = new MemoryStream();
        DeflateStream ds = new DeflateStream(new MemoryStream(buffer), CompressionMode.Decompress);
        byte[] data = new byte[1024];
        int count = 0;
        // The data is inflated in 1024-byte chunks until `Read` returns 0.
        while ((count = ds.Read(data, 0, data.Length)) > 0)
          os.Write(data, 0, count);
        ds.Close();
        return os.ToArray();
      }
      catch
      {
        return buffer;
      }
    }

    /// <summary>
    /// This is the base of the item kinds. `Type` is the tag that `ToSource` and `FromSource` use
    /// to pick the record layout.
    /// </summary>
    public class Source
    {
      public EditorContext.Type Type { get; set; }

      public Source(EditorContext.Type type)
      {
        this.Type = type;
      }
    }

    /// <summary>
    /// Code items are tagged `EditorContext.Type.None` and carry only a `CodeType`.
    /// </summary>
    public class CodeSource : Source
    {
      public EditorContext.CodeType CodeType { get; set; }

      public CodeSource(EditorContext.CodeType codeType)
        : base(EditorContext.Type.None)
      {
        this.CodeType = codeType;
      }
    }

    public class ConstantSource : Source
    {
      public string Value { get; set; }
      public EditorContext.DataType DataType { get; set; }

      public ConstantSource(string value, EditorContext.DataType dataType)
        : base(EditorContext.Type.Constant)
      {
        this.Value = value;
        this.DataType = dataType;
      }
    }

    public class OperatorSource : Source
    {
      public string Id { get; set; }

      public OperatorSource(string id)
        : base(EditorContext.Type.Operator)
      {
        this.Id = id;
      }
    }

    public class ComparatorSource : Source
    {
      public string Id { get; set; }

      public ComparatorSource(string id)
        : base(EditorContext.Type.Comparator)
      {
        this.Id = id;
      }
    }

    public class VariableSource : Source
    {
      public string Id { get; set; }
      public EditorContext.DataType DataType { get; set; }

      public VariableSource(string id, EditorContext.DataType dataType)
        : base(EditorContext.Type.Variable)
      {
        this.Id = id;
        this.DataType = dataType;
      }
    }

    public class FunctionSource : Source
    {
      public string Id { get; set; }

      public FunctionSource(string id)
        : base(EditorContext.Type.Function)
      {
        this.Id = id;
      }
    }

    public class BracketSource : Source
    {
      public EditorContext.BracketType BracketType { get; set; }

      public BracketSource(EditorContext.BracketType bracketType)
        : base(EditorContext.Type.Bracket)
      {
        this.BracketType = bracketType;
      }
    }

    /// <summary>
    /// `SourceError` is 3072, which is 1024 + 2048, so it includes the `Error` bit. A test for
    /// `Error` with `HasFlag` is also true for `SourceError`, and a source error together with a
    /// CRC failure gives 3073.
    /// </summary>
    [Flags]
    public enum FromSourceInfo
    {
      Ok = 0,
      CrcFail = 1,
      Error = 1024,
      SourceError = 3072
    }
  }
}
