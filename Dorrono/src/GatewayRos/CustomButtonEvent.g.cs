#pragma warning disable 1591, 0612, 3021, 8981

#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Dorrono.GatewayRos {
  #region Messages
  /// <summary>
  ///  自定义按钮事件消息
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public sealed class CustomButtonEvent : pb::IMessage<CustomButtonEvent>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<CustomButtonEvent> _parser = new pb::MessageParser<CustomButtonEvent>(() => new CustomButtonEvent());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<CustomButtonEvent> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Dorrono.GatewayRos.CustomButtonEventReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public CustomButtonEvent() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public CustomButtonEvent(CustomButtonEvent other) : this() {
      header_ = other.header_ != null ? other.header_.Clone() : null;
      buttonId_ = other.buttonId_;
      buttonName_ = other.buttonName_;
      eventType_ = other.eventType_;
      durationMs_ = other.durationMs_;
      buttonValue_ = other.buttonValue_;
      buttonGroup_ = other.buttonGroup_;
      xCoordinate_ = other.xCoordinate_;
      yCoordinate_ = other.yCoordinate_;
      sessionId_ = other.sessionId_;
      paramKeys_ = other.paramKeys_.Clone();
      paramValues_ = other.paramValues_.Clone();
      buttonEnabled_ = other.buttonEnabled_;
      sequenceNumber_ = other.sequenceNumber_;
      commandId_ = other.commandId_;
      source_ = other.source_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public CustomButtonEvent Clone() {
      return new CustomButtonEvent(this);
    }

    /// <summary>Field number for the "header" field.</summary>
    public const int HeaderFieldNumber = 1;
    private global::Dorrono.GatewayRos.RosHeader header_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Dorrono.GatewayRos.RosHeader Header {
      get { return header_; }
      set {
        header_ = value;
      }
    }

    /// <summary>Field number for the "button_id" field.</summary>
    public const int ButtonIdFieldNumber = 2;
    private string buttonId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ButtonId {
      get { return buttonId_; }
      set {
        buttonId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "button_name" field.</summary>
    public const int ButtonNameFieldNumber = 3;
    private string buttonName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ButtonName {
      get { return buttonName_; }
      set {
        buttonName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "event_type" field.</summary>
    public const int EventTypeFieldNumber = 4;
    private uint eventType_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint EventType {
      get { return eventType_; }
      set {
        eventType_ = value;
      }
    }

    /// <summary>Field number for the "duration_ms" field.</summary>
    public const int DurationMsFieldNumber = 5;
    private ulong durationMs_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong DurationMs {
      get { return durationMs_; }
      set {
        durationMs_ = value;
      }
    }

    /// <summary>Field number for the "button_value" field.</summary>
    public const int ButtonValueFieldNumber = 6;
    private string buttonValue_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ButtonValue {
      get { return buttonValue_; }
      set {
        buttonValue_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "button_group" field.</summary>
    public const int ButtonGroupFieldNumber = 7;
    private string buttonGroup_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ButtonGroup {
      get { return buttonGroup_; }
      set {
        buttonGroup_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "x_coordinate" field.</summary>
    public const int XCoordinateFieldNumber = 8;
    private float xCoordinate_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float XCoordinate {
      get { return xCoordinate_; }
      set {
        xCoordinate_ = value;
      }
    }

    /// <summary>Field number for the "y_coordinate" field.</summary>
    public const int YCoordinateFieldNumber = 9;
    private float yCoordinate_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public float YCoordinate {
      get { return yCoordinate_; }
      set {
        yCoordinate_ = value;
      }
    }

    /// <summary>Field number for the "session_id" field.</summary>
    public const int SessionIdFieldNumber = 10;
    private string sessionId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string SessionId {
      get { return sessionId_; }
      set {
        sessionId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "param_keys" field.</summary>
    public const int ParamKeysFieldNumber = 11;
    private static readonly pb::FieldCodec<string> _repeated_paramKeys_codec
        = pb::FieldCodec.ForString(90);
    private readonly pbc::RepeatedField<string> paramKeys_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> ParamKeys {
      get { return paramKeys_; }
    }

    /// <summary>Field number for the "param_values" field.</summary>
    public const int ParamValuesFieldNumber = 12;
    private static readonly pb::FieldCodec<string> _repeated_paramValues_codec
        = pb::FieldCodec.ForString(98);
    private readonly pbc::RepeatedField<string> paramValues_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> ParamValues {
      get { return paramValues_; }
    }

    /// <summary>Field number for the "button_enabled" field.</summary>
    public const int ButtonEnabledFieldNumber = 13;
    private bool buttonEnabled_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool ButtonEnabled {
      get { return buttonEnabled_; }
      set {
        buttonEnabled_ = value;
      }
    }

    /// <summary>Field number for the "sequence_number" field.</summary>
    public const int SequenceNumberFieldNumber = 14;
    private uint sequenceNumber_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint SequenceNumber {
      get { return sequenceNumber_; }
      set {
        sequenceNumber_ = value;
      }
    }

    /// <summary>Field number for the "command_id" field.</summary>
    public const int CommandIdFieldNumber = 15;
    private string commandId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string CommandId {
      get { return commandId_; }
      set {
        commandId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "source" field.</summary>
    public const int SourceFieldNumber = 16;
    private string source_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Source {
      get { return source_; }
      set {
        source_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as CustomButtonEvent);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(CustomButtonEvent other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(Header, other.Header)) return false;
      if (ButtonId != other.ButtonId) return false;
      if (ButtonName != other.ButtonName) return false;
      if (EventType != other.EventType) return false;
      if (DurationMs != other.DurationMs) return false;
      if (ButtonValue != other.ButtonValue) return false;
      if (ButtonGroup != other.ButtonGroup) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(XCoordinate, other.XCoordinate)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(YCoordinate, other.YCoordinate)) return false;
      if (SessionId != other.SessionId) return false;
      if(!paramKeys_.Equals(other.paramKeys_)) return false;
      if(!paramValues_.Equals(other.paramValues_)) return false;
      if (ButtonEnabled != other.ButtonEnabled) return false;
      if (SequenceNumber != other.SequenceNumber) return false;
      if (CommandId != other.CommandId) return false;
      if (Source != other.Source) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (header_ != null) hash ^= Header.GetHashCode();
      if (ButtonId.Length != 0) hash ^= ButtonId.GetHashCode();
      if (ButtonName.Length != 0) hash ^= ButtonName.GetHashCode();
      if (EventType != 0) hash ^= EventType.GetHashCode();
      if (DurationMs != 0UL) hash ^= DurationMs.GetHashCode();
      if (ButtonValue.Length != 0) hash ^= ButtonValue.GetHashCode();
      if (ButtonGroup.Length != 0) hash ^= ButtonGroup.GetHashCode();
      if (XCoordinate != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(XCoordinate);
      if (YCoordinate != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(YCoordinate);
      if (SessionId.Length != 0) hash ^= SessionId.GetHashCode();
      hash ^= paramKeys_.GetHashCode();
      hash ^= paramValues_.GetHashCode();
      if (ButtonEnabled != false) hash ^= ButtonEnabled.GetHashCode();
      if (SequenceNumber != 0) hash ^= SequenceNumber.GetHashCode();
      if (CommandId.Length != 0) hash ^= CommandId.GetHashCode();
      if (Source.Length != 0) hash ^= Source.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (header_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Header);
      }
      if (ButtonId.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(ButtonId);
      }
      if (ButtonName.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(ButtonName);
      }
      if (EventType != 0) {
        output.WriteRawTag(32);
        output.WriteUInt32(EventType);
      }
      if (DurationMs != 0UL) {
        output.WriteRawTag(40);
        output.WriteUInt64(DurationMs);
      }
      if (ButtonValue.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(ButtonValue);
      }
      if (ButtonGroup.Length != 0) {
        output.WriteRawTag(58);
        output.WriteString(ButtonGroup);
      }
      if (XCoordinate != 0F) {
        output.WriteRawTag(69);
        output.WriteFloat(XCoordinate);
      }
      if (YCoordinate != 0F) {
        output.WriteRawTag(77);
        output.WriteFloat(YCoordinate);
      }
      if (SessionId.Length != 0) {
        output.WriteRawTag(82);
        output.WriteString(SessionId);
      }
      paramKeys_.WriteTo(ref output, _repeated_paramKeys_codec);
      paramValues_.WriteTo(ref output, _repeated_paramValues_codec);
      if (ButtonEnabled != false) {
        output.WriteRawTag(104);
        output.WriteBool(ButtonEnabled);
      }
      if (SequenceNumber != 0) {
        output.WriteRawTag(112);
        output.WriteUInt32(SequenceNumber);
      }
      if (CommandId.Length != 0) {
        output.WriteRawTag(122);
        output.WriteString(CommandId);
      }
      if (Source.Length != 0) {
        output.WriteRawTag(130, 1);
        output.WriteString(Source);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (header_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Header);
      }
      if (ButtonId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ButtonId);
      }
      if (ButtonName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ButtonName);
      }
      if (EventType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(EventType);
      }
      if (DurationMs != 0UL) {
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(DurationMs);
      }
      if (ButtonValue.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ButtonValue);
      }
      if (ButtonGroup.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ButtonGroup);
      }
      if (XCoordinate != 0F) {
        size += 1 + 4;
      }
      if (YCoordinate != 0F) {
        size += 1 + 4;
      }
      if (SessionId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SessionId);
      }
      size += paramKeys_.CalculateSize(_repeated_paramKeys_codec);
      size += paramValues_.CalculateSize(_repeated_paramValues_codec);
      if (ButtonEnabled != false) {
        size += 1 + 1;
      }
      if (SequenceNumber != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SequenceNumber);
      }
      if (CommandId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(CommandId);
      }
      if (Source.Length != 0) {
        size += 2 + pb::CodedOutputStream.ComputeStringSize(Source);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(CustomButtonEvent other) {
      if (other == null) {
        return;
      }
      if (other.header_ != null) {
        if (header_ == null) {
          Header = new global::Dorrono.GatewayRos.RosHeader();
        }
        Header.MergeFrom(other.Header);
      }
      if (other.ButtonId.Length != 0) {
        ButtonId = other.ButtonId;
      }
      if (other.ButtonName.Length != 0) {
        ButtonName = other.ButtonName;
      }
      if (other.EventType != 0) {
        EventType = other.EventType;
      }
      if (other.DurationMs != 0UL) {
        DurationMs = other.DurationMs;
      }
      if (other.ButtonValue.Length != 0) {
        ButtonValue = other.ButtonValue;
      }
      if (other.ButtonGroup.Length != 0) {
        ButtonGroup = other.ButtonGroup;
      }
      if (other.XCoordinate != 0F) {
        XCoordinate = other.XCoordinate;
      }
      if (other.YCoordinate != 0F) {
        YCoordinate = other.YCoordinate;
      }
      if (other.SessionId.Length != 0) {
        SessionId = other.SessionId;
      }
      paramKeys_.Add(other.paramKeys_);
      paramValues_.Add(other.paramValues_);
      if (other.ButtonEnabled != false) {
        ButtonEnabled = other.ButtonEnabled;
      }
      if (other.SequenceNumber != 0) {
        SequenceNumber = other.SequenceNumber;
      }
      if (other.CommandId.Length != 0) {
        CommandId = other.CommandId;
      }
      if (other.Source.Length != 0) {
        Source = other.Source;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            if (header_ == null) {
              Header = new global::Dorrono.GatewayRos.RosHeader();
            }
            input.ReadMessage(Header);
            break;
          }
          case 18: {
            ButtonId = input.ReadString();
            break;
          }
          case 26: {
            ButtonName = input.ReadString();
            break;
          }
          case 32: {
            EventType = input.ReadUInt32();
            break;
          }
          case 40: {
            DurationMs = input.ReadUInt64();
            break;
          }
          case 50: {
            ButtonValue = input.ReadString();
            break;
          }
          case 58: {
            ButtonGroup = input.ReadString();
            break;
          }
          case 69: {
            XCoordinate = input.ReadFloat();
            break;
          }
          case 77: {
            YCoordinate = input.ReadFloat();
            break;
          }
          case 82: {
            SessionId = input.ReadString();
            break;
          }
          case 90: {
            paramKeys_.AddEntriesFrom(ref input, _repeated_paramKeys_codec);
            break;
          }
          case 98: {
            paramValues_.AddEntriesFrom(ref input, _repeated_paramValues_codec);
            break;
          }
          case 104: {
            ButtonEnabled = input.ReadBool();
            break;
          }
          case 112: {
            SequenceNumber = input.ReadUInt32();
            break;
          }
          case 122: {
            CommandId = input.ReadString();
            break;
          }
          case 130: {
            Source = input.ReadString();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
