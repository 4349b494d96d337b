/*
 * Pull-style JSON reader over a UTF-8 stream: each Read call advances one token and leaves it on
 * top of a stack that State, Name, Value and the path helpers inspect. The stack holds the open
 * objects and arrays, the element names awaiting values, and the latest value or end marker. Read
 * first pops whatever the previous call finished, a scalar or a closed container along with the
 * name that owned it, then reads the next token. Each object start takes the next number of a
 * running counter, so nested objects can be tied to their parents through Id and ParentId. Commas
 * and colons are skipped where found but not required.
 */
using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Collections.Generic;

namespace CyraVex.External.DB
{
    class JsonReader
    {
        internal const char JSON_PREAMBLE = '{';
        internal const char JSON_PREAMBLE2 = '[';
        
        StreamReader stream;
        
        int numberPosition;
        char[] numberArray;

        /// <summary>
        /// Its top element is the current token; an element name sits just below its value or
        /// container.
        /// </summary>
        List<StackElement> jsonStack;
        int jsonSequencer;

        internal JsonReader(Stream dataStream)
        {
            stream = new StreamReader(dataStream, Encoding.UTF8);
            jsonStack = new List<StackElement>();
            numberArray = new char[50];
        }
        /// <summary>
        /// Returns false once the stream is exhausted, otherwise consumes one token. For {"a":1}
        /// the calls leave ObjectStart, ElementName a, Value 1 and ObjectEnd on top in turn.
        /// </summary>
        internal bool Read()
        {
            //поток закончен?
            if (stream.EndOfStream)
                return false;

            switch (State)
            {
                // A closed container pops its end and start markers, then the name that owned it,
                // if any.
                case JsonStateEnum.ObjectEnd:
                case JsonStateEnum.ArrayEnd:
                    //просмотреть уровень выше 
                    Pop(2);
                    if (State == JsonStateEnum.ElementName)
                        Pop(1);
                    break;
                // A finished scalar goes, with the name it belonged to.
                case JsonStateEnum.Value:
                    //просмотреть уровень выше 
                    Pop(1);
                    if (State == JsonStateEnum.ElementName)
                        Pop(1);
                    break;
            }

            string name;
            int chr = ReadWhitespacesAndGetChar();

            switch (State)
            {
                case JsonStateEnum.ElementName:
                    // The name pushed last time now gets its value; the colon is skipped if
                    // present.
                    if (chr == ':')
                        stream.Read();
                    //предыдущим раз было push с именем элемента, подходящий момент для чтения значения
                    ReadValue();
                    break;
                // Inside an object a closing brace ends it; otherwise an optional comma is skipped
                // and the next name is read, quoted or bare.
                case JsonStateEnum.ObjectStart:
                    //начались элементы объекта
                    if (chr == '}')
                    {
                        stream.Read();
                        ReadWhitespacesAndGetChar();
                        //объект закончен
                        Push(new StackElement(JsonStateEnum.ObjectEnd, null, null));
                    }
                    else
                    {
                        if (chr == ',')
                        {
                            stream.Read();
                            ReadWhitespacesAndGetChar();
                        }
                        name = ReadString();
                        if (name == null)
                            name = ReadNameWithoutQuotes();
                        Push(new StackElement(JsonStateEnum.ElementName, name, null));
                    }
                    break;
                // Inside an array a closing bracket ends it; otherwise an optional comma is
                // skipped and the next item is read.
                case JsonStateEnum.ArrayStart:
                    //начались элементы массива
                    if (chr == ']')
                    {
                        stream.Read();
                        ReadWhitespacesAndGetChar();
                        //массив закончен
                        Push(new StackElement(JsonStateEnum.ArrayEnd, null, null));
                    }
                    else
                    {
                        if (chr == ',')
                            stream.Read();
                        ReadValue();
                    }
                    break;
                case JsonStateEnum.BOF:
                    //элементов еще не было
                    ReadValue();
                    break;
            }
            return true;

        }
        /// <summary>
        /// Pushes one element for the value at the current position; a container pushes only its
        /// start marker and its contents come from later Read calls. state is the number of
        /// characters to consume: 1 for a brace or bracket, 4 for true and null, 5 for false.
        /// </summary>
        void ReadValue()
        {
            int state = 0;
            ReadWhitespacesAndGetChar();
            switch(stream.Peek())
            {
                case '{':
                    state = 1;
                    // Object starts carry their id as Value, which ParentId later looks for.
                    Push(new StackElement(JsonStateEnum.ObjectStart, null, ++jsonSequencer));
                    break;
                case '[':
                    state = 1;
                    Push(new StackElement(JsonStateEnum.ArrayStart, null, null));
                    break;
                case '"':
                    Push(new StackElement(JsonStateEnum.Value, null, ReadString()));
                    break;
                case 't':
                    state = 4;
                    Push(new StackElement(JsonStateEnum.Value, null, true));
                    break;
                case 'f':
                    state = 5;
                    Push(new StackElement(JsonStateEnum.Value, null, false));
                    break;
                case 'n':
                    state = 4;
                    Push(new StackElement(JsonStateEnum.Value, null, null));
                    break;
                default: 
                    Push(new StackElement(JsonStateEnum.Value, null, ReadNumber()));
                    break;
            }
            //пропустить служебные символы
            if (state > 0)
            {
                for (int i = 0; i < state; i++)
                    stream.Read();
            }
            ReadWhitespacesAndGetChar();
        }
        /// <summary>
        /// Consumes one character and returns null unless it is a quote; otherwise reads to the
        /// closing quote, decoding escapes, or returns what it has at end of stream.
        /// </summary>
        string ReadString()
        {
            if (stream.Read() != '"')
                return null;
            StringBuilder sb = new StringBuilder();
            while (!stream.EndOfStream)
            {
                int chr = stream.Read();
                if (chr == '"')
                    return sb.ToString();
                if (chr == '\\')
                {
                    chr = stream.Read();
                    switch (chr)
                    {
                        case '"' : chr = '"'; break;
                        case '\\': chr = '\\'; break;
                        case '/' : chr = '/'; break;
                        case 'b' : chr = '\b'; break;
                        case 'f' : chr = '\f'; break;
                        case 'n' : chr = '\n'; break;
                        case 'r' : chr = '\r'; break;
                        case 't' : chr = '\t'; break;
                        default:
                            chr = int.Parse(new string(new char[] { (char)stream.Read(), (char)stream.Read(), (char)stream.Read(), (char)stream.Read() }), NumberStyles.HexNumber);
                            break;
                    }
                }
                sb.Append((char)chr);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Peeks ahead so the first non-number character stays unread: -12.5e1 followed by a comma
        /// gives -125 in the invariant culture. End of stream inside a number gives NaN.
        /// </summary>
        double ReadNumber()
        {
            numberPosition = 0;
            while (!stream.EndOfStream)
            {
                char chr = (char)stream.Peek();
                switch (chr)
                {
                    case '+':
                    case '-':
                    case '.':
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                    case 'E':
                    case 'e':
                        numberArray[numberPosition++] = (char)stream.Read();
                        break;
                    default:
                        return Convert.ToDouble(new string(numberArray, 0, numberPosition),CultureInfo.InvariantCulture);
                }
            }
            return double.NaN;
        }
        /// <summary>
        /// At end of stream Peek returns -1, which as a char is neither whitespace nor control, so
        /// -1 comes back.
        /// </summary>
        int ReadWhitespacesAndGetChar()
        {
            int chr = stream.Peek();
            while (char.IsWhiteSpace((char)chr) || char.IsControl((char)chr))
            {
                stream.Read();
                chr = stream.Peek();
            }
            return chr;
        }
        string ReadNameWithoutQuotes()
        {
            StringBuilder sb = new StringBuilder();
            while (!stream.EndOfStream)
            {
                int chr = stream.Peek();
                switch (chr)
                {
                    case ' ':
                    case ':':
                        return sb.ToString();
                    default:
                        sb.Append((char)chr);
                        stream.Read();
                        break;
                }
            }
            return sb.ToString();
        }

        internal JsonStateEnum State
        {
            get
            {
                if (jsonStack.Count > 0)
                    return jsonStack[jsonStack.Count - 1].State;
                return JsonStateEnum.BOF;
            }
        }
        internal int Level
        {
            get
            {
                return jsonStack.Count;
            }
        }
        /// <summary>
        /// Name of the innermost element being read, or "{" when the stack holds no name, as for a
        /// top-level value.
        /// </summary>
        internal string Name
        {
            get
            {
                for (int i = jsonStack.Count - 1; i >= 0; i--)
                {
                    if (jsonStack[i].Name != null)
                        return jsonStack[i].Name;
                }
                return "{";
            }
        }
        /// <summary>
        /// Like Name but skips the top two elements, giving an enclosing name: on the value of b in
        /// {"a":{"b":1}} it returns a.
        /// </summary>
        internal string VariableSpace
        {
            get
            {
                for (int i = jsonStack.Count - 3; i >= 0; i--)
                {
                    if (jsonStack[i].Name != null)
                        return jsonStack[i].Name;
                }
                return string.Empty;
            }
        }
        internal object Value
        {
            get
            {
                if(jsonStack.Count > 0)
                    return  jsonStack[jsonStack.Count - 1].Value;
                return null;
            }
        }
        internal int Id
        {
            get
            {
                return jsonSequencer;
            }
        }
        /// <summary>
        /// Walks down from the top to the named element, keeping the last non-null Value met, which
        /// is the id of the outermost object under that name: for stack ObjectStart 1, a,
        /// ObjectStart 2, b, Value x, ParentId("a") is 2. The value is unboxed as int, so it must
        /// be an object id; -1 if none is met.
        /// </summary>
        internal int ParentId(string name)
        {
            object parentId = null;
            for (int i = jsonStack.Count - 1; i >= 0; i--)
            {
                if (jsonStack[i].Value != null)
                    parentId = jsonStack[i].Value;
                if (jsonStack[i].Name == name)
                    break;
            }
            if(parentId != null)
                return (int)parentId;
            return -1;
        }
        /// <summary>
        /// Joins the names above the named one, outermost first, each followed by a slash: names a,
        /// b, c from bottom to top give Path("a") = "b/c/"; an absent name joins them all.
        /// </summary>
        internal string Path(string name)
        {
            string path = string.Empty;
            for (int i = jsonStack.Count - 1; i >= 0; i--)
            {
                var elementName = jsonStack[i].Name;
                if (elementName != null)
                {
                    if(elementName == name)
                        break;
                    path = elementName + '/' + path;
                }
            }
            return path;
        }
        private void Push(StackElement element)
        {
            jsonStack.Add(element);
        }
        private void Pop(int count)
        {
            for (int i = 0; i < count; i++)
                jsonStack.RemoveAt(jsonStack.Count - 1);
        }
        class StackElement
        {
            internal string Name;
            internal JsonStateEnum State;
            internal object Value;
           
            internal StackElement(JsonStateEnum state, string name, object value)
            {
                State = state;
                Name = name;
                Value = value;
            }
        }
        internal enum JsonStateEnum
        {
            BOF,
            ObjectStart,
            ObjectEnd,
            ArrayStart,
            ArrayEnd,
            ElementName,
            Value,
        }
    }
}
