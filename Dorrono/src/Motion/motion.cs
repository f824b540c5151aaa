using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Dorrono.Motion;

public sealed class MoveCommand : IMessage<MoveCommand>, IMessage, IEquatable<MoveCommand>, IDeepCloneable<MoveCommand>, IBufferMessage
{
    private static readonly MessageParser<MoveCommand> _parser = new MessageParser<MoveCommand>(() => new MoveCommand());
    private UnknownFieldSet? _unknownFields;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageParser<MoveCommand> Parser
    {
        get { return _parser; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor
    {
        get { return MotionReflection.Descriptor.MessageTypes[1]; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public MoveCommand()
    {
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public MoveCommand(MoveCommand other) : this()
    {
        deviceId_ = other.deviceId_;
        points_ = other.points_.Clone();
        speed_ = other.speed_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public MoveCommand Clone()
    {
        return new MoveCommand(this);
    }

    public const int DeviceIdFieldNumber = 1;
    private string deviceId_ = "";

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public string DeviceId
    {
        get { return deviceId_; }
        set { deviceId_ = ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int PointsFieldNumber = 2;
    private static readonly FieldCodec<Pose> _repeated_points_codec = FieldCodec.ForMessage(18u, Pose.Parser);
    private readonly RepeatedField<Pose> points_ = new RepeatedField<Pose>();

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public RepeatedField<Pose> Points
    {
        get { return points_; }
    }

    public const int SpeedFieldNumber = 3;
    private double speed_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public double Speed
    {
        get { return speed_; }
        set { speed_ = value; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object? other)
    {
        return Equals(other as MoveCommand);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(MoveCommand? other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (DeviceId != other.DeviceId) return false;
        if (!points_.Equals(other.points_)) return false;
        if (!ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Speed, other.Speed)) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (DeviceId.Length != 0) hash ^= DeviceId.GetHashCode();
        hash ^= points_.GetHashCode();
        if (Speed != 0D) hash ^= ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Speed);
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override string ToString()
    {
        return JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (DeviceId.Length != 0)
        {
            output.WriteRawTag(10);
            output.WriteString(DeviceId);
        }
        points_.WriteTo(ref output, _repeated_points_codec);
        if (Speed != 0D)
        {
            output.WriteRawTag(25);
            output.WriteDouble(Speed);
        }
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        if (DeviceId.Length != 0)
        {
            size += 1 + CodedOutputStream.ComputeStringSize(DeviceId);
        }
        size += points_.CalculateSize(_repeated_points_codec);
        if (Speed != 0D)
        {
            size += 1 + 8;
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(MoveCommand? other)
    {
        if (other == null)
        {
            return;
        }
        if (other.DeviceId.Length != 0)
        {
            DeviceId = other.DeviceId;
        }
        points_.Add(other.points_);
        if (other.Speed != 0D)
        {
            Speed = other.Speed;
        }
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            switch (tag)
            {
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 10:
                {
                    DeviceId = input.ReadString();
                    break;
                }
                case 18:
                {
                    points_.AddEntriesFrom(ref input, _repeated_points_codec);
                    break;
                }
                case 25:
                {
                    Speed = input.ReadDouble();
                    break;
                }
            }
        }
    }
}

public sealed class FileChunk : IMessage<FileChunk>, IMessage, IEquatable<FileChunk>, IDeepCloneable<FileChunk>, IBufferMessage
{
    private static readonly MessageParser<FileChunk> _parser = new MessageParser<FileChunk>(() => new FileChunk());
    private UnknownFieldSet? _unknownFields;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageParser<FileChunk> Parser
    {
        get { return _parser; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor
    {
        get { return MotionReflection.Descriptor.MessageTypes[2]; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor
    {
        get { return Descriptor; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public FileChunk()
    {
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public FileChunk(FileChunk other) : this()
    {
        transferId_ = other.transferId_;
        payload_ = other.payload_;
        chunkIndex_ = other.chunkIndex_;
        isLast_ = other.isLast_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public FileChunk Clone()
    {
        return new FileChunk(this);
    }

    public const int TransferIdFieldNumber = 1;
    private string transferId_ = "";

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public string TransferId
    {
        get { return transferId_; }
        set { transferId_ = ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int PayloadFieldNumber = 2;
    private ByteString payload_ = ByteString.Empty;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public ByteString Payload
    {
        get { return payload_; }
        set { payload_ = ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    public const int ChunkIndexFieldNumber = 3;
    private int chunkIndex_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int ChunkIndex
    {
        get { return chunkIndex_; }
        set { chunkIndex_ = value; }
    }

    public const int IsLastFieldNumber = 4;
    private bool isLast_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool IsLast
    {
        get { return isLast_; }
        set { isLast_ = value; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object? other)
    {
        return Equals(other as FileChunk);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(FileChunk? other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (TransferId != other.TransferId) return false;
        if (Payload != other.Payload) return false;
        if (ChunkIndex != other.ChunkIndex) return false;
        if (IsLast != other.IsLast) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        if (TransferId.Length != 0) hash ^= TransferId.GetHashCode();
        if (Payload.Length != 0) hash ^= Payload.GetHashCode();
        if (ChunkIndex != 0) hash ^= ChunkIndex.GetHashCode();
        if (IsLast != false) hash ^= IsLast.GetHashCode();
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override string ToString()
    {
        return JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void WriteTo(CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (TransferId.Length != 0)
        {
            output.WriteRawTag(10);
            output.WriteString(TransferId);
        }
        if (Payload.Length != 0)
        {
            output.WriteRawTag(18);
            output.WriteBytes(Payload);
        }
        if (ChunkIndex != 0)
        {
            output.WriteRawTag(24);
            output.WriteInt32(ChunkIndex);
        }
        if (IsLast != false)
        {
            output.WriteRawTag(32);
            output.WriteBool(IsLast);
        }
        if (_unknownFields != null)
        {
            _unknownFields.WriteTo(ref output);
        }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
        int size = 0;
        if (TransferId.Length != 0)
        {
            size += 1 + CodedOutputStream.ComputeStringSize(TransferId);
        }
        if (Payload.Length != 0)
        {
            size += 1 + CodedOutputStream.ComputeBytesSize(Payload);
        }
        if (ChunkIndex != 0)
        {
            size += 1 + CodedOutputStream.ComputeInt32Size(ChunkIndex);
        }
        if (IsLast != false)
        {
            size += 1 + 1;
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        return size;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(FileChunk? other)
    {
        if (other == null)
        {
            return;
        }
        if (other.TransferId.Length != 0)
        {
            TransferId = other.TransferId;
        }
        if (other.Payload.Length != 0)
        {
            Payload = other.Payload;
        }
        if (other.ChunkIndex != 0)
        {
            ChunkIndex = other.ChunkIndex;
        }
        if (other.IsLast != false)
        {
            IsLast = other.IsLast;
        }
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            switch (tag)
            {
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 10:
                {
                    TransferId = input.ReadString();
                    break;
                }
                case 18:
                {
                    Payload = input.ReadBytes();
                    break;
                }
                case 24:
                {
                    ChunkIndex = input.ReadInt32();
                    break;
                }
                case 32:
                {
                    IsLast = input.ReadBool();
                    break;
                }
            }
        }
    }
}
