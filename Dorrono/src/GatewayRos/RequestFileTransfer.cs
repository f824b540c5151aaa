using Google.Protobuf;
using Google.Protobuf.Reflection;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;

namespace Dorrono.GatewayRos
{
    [DebuggerDisplay("{ToString(),nq}")]
    [GeneratedCode("protoc", null)]
    public sealed class RequestFileTransferRequest : IMessage<RequestFileTransferRequest>, IMessage, IEquatable<RequestFileTransferRequest>, IDeepCloneable<RequestFileTransferRequest>, IBufferMessage
    {
        private static readonly MessageParser<RequestFileTransferRequest> _parser = new MessageParser<RequestFileTransferRequest>(() => new RequestFileTransferRequest());
        private UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<RequestFileTransferRequest> Parser
        {
            get { return _parser; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            get { return RequestFileTransferReflection.Descriptor.MessageTypes[0]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public RequestFileTransferRequest() { }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public RequestFileTransferRequest(RequestFileTransferRequest other) : this()
        {
            direction_ = other.direction_;
            fileType_ = other.fileType_;
            packaging_ = other.packaging_;
            remoteDirectory_ = other.remoteDirectory_;
            fileName_ = other.fileName_;
            overwrite_ = other.overwrite_;
            preferredLink_ = other.preferredLink_;
            type_ = other.type_;
            inputPath_ = other.inputPath_;
            expectedSizeBytes_ = other.expectedSizeBytes_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public RequestFileTransferRequest Clone()
        {
            return new RequestFileTransferRequest(this);
        }

        public const int DirectionFieldNumber = 1;
        private uint direction_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public uint Direction
        {
            get { return direction_; }
            set { direction_ = value; }
        }

        public const int FileTypeFieldNumber = 2;
        private uint fileType_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public uint FileType
        {
            get { return fileType_; }
            set { fileType_ = value; }
        }

        public const int PackagingFieldNumber = 3;
        private uint packaging_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public uint Packaging
        {
            get { return packaging_; }
            set { packaging_ = value; }
        }

        public const int RemoteDirectoryFieldNumber = 4;
        private string remoteDirectory_ = "";

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string RemoteDirectory
        {
            get { return remoteDirectory_; }
            set { remoteDirectory_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int FileNameFieldNumber = 5;
        private string fileName_ = "";

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string FileName
        {
            get { return fileName_; }
            set { fileName_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int OverwriteFieldNumber = 6;
        private bool overwrite_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Overwrite
        {
            get { return overwrite_; }
            set { overwrite_ = value; }
        }

        public const int PreferredLinkFieldNumber = 7;
        private uint preferredLink_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public uint PreferredLink
        {
            get { return preferredLink_; }
            set { preferredLink_ = value; }
        }

        public const int TypeFieldNumber = 8;
        private string type_ = "";

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string Type
        {
            get { return type_; }
            set { type_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int InputPathFieldNumber = 9;
        private string inputPath_ = "";

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string InputPath
        {
            get { return inputPath_; }
            set { inputPath_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int ExpectedSizeBytesFieldNumber = 10;
        private ulong expectedSizeBytes_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ulong ExpectedSizeBytes
        {
            get { return expectedSizeBytes_; }
            set { expectedSizeBytes_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as RequestFileTransferRequest);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(RequestFileTransferRequest other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Direction != other.Direction) return false;
            if (FileType != other.FileType) return false;
            if (Packaging != other.Packaging) return false;
            if (RemoteDirectory != other.RemoteDirectory) return false;
            if (FileName != other.FileName) return false;
            if (Overwrite != other.Overwrite) return false;
            if (PreferredLink != other.PreferredLink) return false;
            if (Type != other.Type) return false;
            if (InputPath != other.InputPath) return false;
            if (ExpectedSizeBytes != other.ExpectedSizeBytes) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (Direction != 0) hash ^= Direction.GetHashCode();
            if (FileType != 0) hash ^= FileType.GetHashCode();
            if (Packaging != 0) hash ^= Packaging.GetHashCode();
            if (RemoteDirectory.Length != 0) hash ^= RemoteDirectory.GetHashCode();
            if (FileName.Length != 0) hash ^= FileName.GetHashCode();
            if (Overwrite != false) hash ^= Overwrite.GetHashCode();
            if (PreferredLink != 0) hash ^= PreferredLink.GetHashCode();
            if (Type.Length != 0) hash ^= Type.GetHashCode();
            if (InputPath.Length != 0) hash ^= InputPath.GetHashCode();
            if (ExpectedSizeBytes != 0UL) hash ^= ExpectedSizeBytes.GetHashCode();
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
            if (Direction != 0)
            {
                output.WriteRawTag(8);
                output.WriteUInt32(Direction);
            }
            if (FileType != 0)
            {
                output.WriteRawTag(16);
                output.WriteUInt32(FileType);
            }
            if (Packaging != 0)
            {
                output.WriteRawTag(24);
                output.WriteUInt32(Packaging);
            }
            if (RemoteDirectory.Length != 0)
            {
                output.WriteRawTag(34);
                output.WriteString(RemoteDirectory);
            }
            if (FileName.Length != 0)
            {
                output.WriteRawTag(42);
                output.WriteString(FileName);
            }
            if (Overwrite != false)
            {
                output.WriteRawTag(48);
                output.WriteBool(Overwrite);
            }
            if (PreferredLink != 0)
            {
                output.WriteRawTag(56);
                output.WriteUInt32(PreferredLink);
            }
            if (Type.Length != 0)
            {
                output.WriteRawTag(66);
                output.WriteString(Type);
            }
            if (InputPath.Length != 0)
            {
                output.WriteRawTag(74);
                output.WriteString(InputPath);
            }
            if (ExpectedSizeBytes != 0UL)
            {
                output.WriteRawTag(80);
                output.WriteUInt64(ExpectedSizeBytes);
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
            if (Direction != 0)
            {
                size += 1 + CodedOutputStream.ComputeUInt32Size(Direction);
            }
            if (FileType != 0)
            {
                size += 1 + CodedOutputStream.ComputeUInt32Size(FileType);
            }
            if (Packaging != 0)
            {
                size += 1 + CodedOutputStream.ComputeUInt32Size(Packaging);
            }
            if (RemoteDirectory.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(RemoteDirectory);
            }
            if (FileName.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(FileName);
            }
            if (Overwrite != false)
            {
                size += 1 + 1;
            }
            if (PreferredLink != 0)
            {
                size += 1 + CodedOutputStream.ComputeUInt32Size(PreferredLink);
            }
            if (Type.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(Type);
            }
            if (InputPath.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(InputPath);
            }
            if (ExpectedSizeBytes != 0UL)
            {
                size += 1 + CodedOutputStream.ComputeUInt64Size(ExpectedSizeBytes);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(RequestFileTransferRequest other)
        {
            if (other == null)
            {
                return;
            }
            if (other.Direction != 0)
            {
                Direction = other.Direction;
            }
            if (other.FileType != 0)
            {
                FileType = other.FileType;
            }
            if (other.Packaging != 0)
            {
                Packaging = other.Packaging;
            }
            if (other.RemoteDirectory.Length != 0)
            {
                RemoteDirectory = other.RemoteDirectory;
            }
            if (other.FileName.Length != 0)
            {
                FileName = other.FileName;
            }
            if (other.Overwrite != false)
            {
                Overwrite = other.Overwrite;
            }
            if (other.PreferredLink != 0)
            {
                PreferredLink = other.PreferredLink;
            }
            if (other.Type.Length != 0)
            {
                Type = other.Type;
            }
            if (other.InputPath.Length != 0)
            {
                InputPath = other.InputPath;
            }
            if (other.ExpectedSizeBytes != 0UL)
            {
                ExpectedSizeBytes = other.ExpectedSizeBytes;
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
                    case 8: Direction = input.ReadUInt32(); break;
                    case 16: FileType = input.ReadUInt32(); break;
                    case 24: Packaging = input.ReadUInt32(); break;
                    case 34: RemoteDirectory = input.ReadString(); break;
                    case 42: FileName = input.ReadString(); break;
                    case 48: Overwrite = input.ReadBool(); break;
                    case 56: PreferredLink = input.ReadUInt32(); break;
                    case 66: Type = input.ReadString(); break;
                    case 74: InputPath = input.ReadString(); break;
                    case 80: ExpectedSizeBytes = input.ReadUInt64(); break;
                    default: _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input); break;
                }
            }
        }
    }

    [DebuggerDisplay("{ToString(),nq}")]
    [GeneratedCode("protoc", null)]
    public sealed class RequestFileTransferResponse : IMessage<RequestFileTransferResponse>, IMessage, IEquatable<RequestFileTransferResponse>, IDeepCloneable<RequestFileTransferResponse>, IBufferMessage
    {
        private static readonly MessageParser<RequestFileTransferResponse> _parser = new MessageParser<RequestFileTransferResponse>(() => new RequestFileTransferResponse());
        private UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<RequestFileTransferResponse> Parser
        {
            get { return _parser; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            get { return RequestFileTransferReflection.Descriptor.MessageTypes[1]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public RequestFileTransferResponse() { }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public RequestFileTransferResponse(RequestFileTransferResponse other) : this()
        {
            success_ = other.success_;
            message_ = other.message_;
            fileId_ = other.fileId_;
            fileName_ = other.fileName_;
            remotePath_ = other.remotePath_;
            protocol_ = other.protocol_;
            transferPath_ = other.transferPath_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public RequestFileTransferResponse Clone()
        {
            return new RequestFileTransferResponse(this);
        }

        public const int SuccessFieldNumber = 1;
        private bool success_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Success
        {
            get { return success_; }
            set { success_ = value; }
        }

        public const int MessageFieldNumber = 2;
        private string message_ = "";

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string Message
        {
            get { return message_; }
            set { message_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int FileIdFieldNumber = 3;
        private string fileId_ = "";

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string FileId
        {
            get { return fileId_; }
            set { fileId_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int FileNameFieldNumber = 4;
        private string fileName_ = "";

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string FileName
        {
            get { return fileName_; }
            set { fileName_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int RemotePathFieldNumber = 5;
        private string remotePath_ = "";

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string RemotePath
        {
            get { return remotePath_; }
            set { remotePath_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int ProtocolFieldNumber = 6;
        private string protocol_ = "";

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string Protocol
        {
            get { return protocol_; }
            set { protocol_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int TransferPathFieldNumber = 7;
        private string transferPath_ = "";

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string TransferPath
        {
            get { return transferPath_; }
            set { transferPath_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as RequestFileTransferResponse);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(RequestFileTransferResponse other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Success != other.Success) return false;
            if (Message != other.Message) return false;
            if (FileId != other.FileId) return false;
            if (FileName != other.FileName) return false;
            if (RemotePath != other.RemotePath) return false;
            if (Protocol != other.Protocol) return false;
            if (TransferPath != other.TransferPath) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (Success != false) hash ^= Success.GetHashCode();
            if (Message.Length != 0) hash ^= Message.GetHashCode();
            if (FileId.Length != 0) hash ^= FileId.GetHashCode();
            if (FileName.Length != 0) hash ^= FileName.GetHashCode();
            if (RemotePath.Length != 0) hash ^= RemotePath.GetHashCode();
            if (Protocol.Length != 0) hash ^= Protocol.GetHashCode();
            if (TransferPath.Length != 0) hash ^= TransferPath.GetHashCode();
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
            if (Success != false)
            {
                output.WriteRawTag(8);
                output.WriteBool(Success);
            }
            if (Message.Length != 0)
            {
                output.WriteRawTag(18);
                output.WriteString(Message);
            }
            if (FileId.Length != 0)
            {
                output.WriteRawTag(26);
                output.WriteString(FileId);
            }
            if (FileName.Length != 0)
            {
                output.WriteRawTag(34);
                output.WriteString(FileName);
            }
            if (RemotePath.Length != 0)
            {
                output.WriteRawTag(42);
                output.WriteString(RemotePath);
            }
            if (Protocol.Length != 0)
            {
                output.WriteRawTag(50);
                output.WriteString(Protocol);
            }
            if (TransferPath.Length != 0)
            {
                output.WriteRawTag(58);
                output.WriteString(TransferPath);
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
            if (Success != false)
            {
                size += 1 + 1;
            }
            if (Message.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(Message);
            }
            if (FileId.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(FileId);
            }
            if (FileName.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(FileName);
            }
            if (RemotePath.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(RemotePath);
            }
            if (Protocol.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(Protocol);
            }
            if (TransferPath.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(TransferPath);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(RequestFileTransferResponse other)
        {
            if (other == null)
            {
                return;
            }
            if (other.Success != false)
            {
                Success = other.Success;
            }
            if (other.Message.Length != 0)
            {
                Message = other.Message;
            }
            if (other.FileId.Length != 0)
            {
                FileId = other.FileId;
            }
            if (other.FileName.Length != 0)
            {
                FileName = other.FileName;
            }
            if (other.RemotePath.Length != 0)
            {
                RemotePath = other.RemotePath;
            }
            if (other.Protocol.Length != 0)
            {
                Protocol = other.Protocol;
            }
            if (other.TransferPath.Length != 0)
            {
                TransferPath = other.TransferPath;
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
                    case 8: Success = input.ReadBool(); break;
                    case 18: Message = input.ReadString(); break;
                    case 26: FileId = input.ReadString(); break;
                    case 34: FileName = input.ReadString(); break;
                    case 42: RemotePath = input.ReadString(); break;
                    case 50: Protocol = input.ReadString(); break;
                    case 58: TransferPath = input.ReadString(); break;
                    default: _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input); break;
                }
            }
        }
    }
}
