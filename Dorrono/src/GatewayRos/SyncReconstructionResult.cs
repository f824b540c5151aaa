using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;

#nullable disable
namespace Dorrono.GatewayRos
{
  public sealed class Stock : 
    IMessage<Stock>,
    IMessage,
    IEquatable<Stock>,
    IDeepCloneable<Stock>,
    IBufferMessage
  {
    private static readonly MessageParser<Stock> _parser = new MessageParser<Stock>(() => new Stock());
    private UnknownFieldSet _unknownFields;
    public const int IdFieldNumber = 1;
    private uint id_;
    public const int FixtureIdsFieldNumber = 2;
    private static readonly FieldCodec<uint> _repeated_fixtureIds_codec = FieldCodec.ForUInt32(18U);
    private readonly RepeatedField<uint> fixtureIds_ = new RepeatedField<uint>();
    public const int GeomTypeFieldNumber = 3;
    private uint geomType_;
    public const int GeomSizeFieldNumber = 4;
    private static readonly FieldCodec<float> _repeated_geomSize_codec = FieldCodec.ForFloat(34U);
    private readonly RepeatedField<float> geomSize_ = new RepeatedField<float>();
    public const int SkuCodeFieldNumber = 5;
    private string skuCode_ = "";
    public const int TransWorktableStockFieldNumber = 6;
    private Transform transWorktableStock_;
    public const int StockCornerDetectedFieldNumber = 7;
    private bool stockCornerDetected_;
    public const int InvadedFixture2DContoursFieldNumber = 8;
    private static readonly FieldCodec<Contour2D> _repeated_invadedFixture2DContours_codec = FieldCodec.ForMessage<Contour2D>(66U, Contour2D.Parser);
    private readonly RepeatedField<Contour2D> invadedFixture2DContours_ = new RepeatedField<Contour2D>();
    public const int PointsFieldNumber = 9;
    private PointCloud2 points_;
    public const int ModelIdFieldNumber = 10;
    private string modelId_ = "";
    public const int TransWorktableCamProgramFieldNumber = 11;
    private Transform transWorktableCamProgram_;
    public const int CompletenessFieldNumber = 12;
    private uint completeness_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageParser<Stock> Parser => Stock._parser;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => SyncReconstructionResultReflection.Descriptor.MessageTypes[3];

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => Stock.Descriptor;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Stock()
    {
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Stock(Stock other)
      : this()
    {
      this.id_ = other.id_;
      this.fixtureIds_ = other.fixtureIds_.Clone();
      this.geomType_ = other.geomType_;
      this.geomSize_ = other.geomSize_.Clone();
      this.skuCode_ = other.skuCode_;
      this.transWorktableStock_ = other.transWorktableStock_ != null ? other.transWorktableStock_.Clone() : null;
      this.stockCornerDetected_ = other.stockCornerDetected_;
      this.invadedFixture2DContours_ = other.invadedFixture2DContours_.Clone();
      this.points_ = other.points_ != null ? other.points_.Clone() : null;
      this.modelId_ = other.modelId_;
      this.transWorktableCamProgram_ = other.transWorktableCamProgram_ != null ? other.transWorktableCamProgram_.Clone() : null;
      this.completeness_ = other.completeness_;
      this._unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Stock Clone() => new Stock(this);

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public uint Id
    {
      get => this.id_;
      set => this.id_ = value;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public RepeatedField<uint> FixtureIds => this.fixtureIds_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public uint GeomType
    {
      get => this.geomType_;
      set => this.geomType_ = value;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public RepeatedField<float> GeomSize => this.geomSize_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public string SkuCode
    {
      get => this.skuCode_;
      set => this.skuCode_ = ProtoPreconditions.CheckNotNull(value, nameof (value));
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Transform TransWorktableStock
    {
      get => this.transWorktableStock_;
      set => this.transWorktableStock_ = value;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool StockCornerDetected
    {
      get => this.stockCornerDetected_;
      set => this.stockCornerDetected_ = value;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public RepeatedField<Contour2D> InvadedFixture2DContours => this.invadedFixture2DContours_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public PointCloud2 Points
    {
      get => this.points_;
      set => this.points_ = value;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public string ModelId
    {
      get => this.modelId_;
      set => this.modelId_ = ProtoPreconditions.CheckNotNull(value, nameof (value));
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public Transform TransWorktableCamProgram
    {
      get => this.transWorktableCamProgram_;
      set => this.transWorktableCamProgram_ = value;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public uint Completeness
    {
      get => this.completeness_;
      set => this.completeness_ = value;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object other) => this.Equals(other as Stock);

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(Stock other)
    {
      if (other == null)
        return false;
      if (other == this)
        return true;
      if (this.Id != other.Id)
        return false;
      if (!this.fixtureIds_.Equals(other.fixtureIds_))
        return false;
      if (this.GeomType != other.GeomType)
        return false;
      if (!this.geomSize_.Equals(other.geomSize_))
        return false;
      if (this.SkuCode != other.SkuCode)
        return false;
      if (!object.Equals(this.TransWorktableStock, other.TransWorktableStock))
        return false;
      if (this.StockCornerDetected != other.StockCornerDetected)
        return false;
      if (!this.invadedFixture2DContours_.Equals(other.invadedFixture2DContours_))
        return false;
      if (!object.Equals(this.Points, other.Points))
        return false;
      if (this.ModelId != other.ModelId)
        return false;
      if (!object.Equals(this.TransWorktableCamProgram, other.TransWorktableCamProgram))
        return false;
      if (this.Completeness != other.Completeness)
        return false;
      return object.Equals(this._unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
      int hash = 1;
      if (this.Id != 0U)
        hash ^= this.Id.GetHashCode();
      hash ^= this.fixtureIds_.GetHashCode();
      if (this.GeomType != 0U)
        hash ^= this.GeomType.GetHashCode();
      hash ^= this.geomSize_.GetHashCode();
      if (this.SkuCode.Length != 0)
        hash ^= this.SkuCode.GetHashCode();
      if (this.transWorktableStock_ != null)
        hash ^= this.TransWorktableStock.GetHashCode();
      if (this.StockCornerDetected)
        hash ^= this.StockCornerDetected.GetHashCode();
      hash ^= this.invadedFixture2DContours_.GetHashCode();
      if (this.points_ != null)
        hash ^= this.Points.GetHashCode();
      if (this.ModelId.Length != 0)
        hash ^= this.ModelId.GetHashCode();
      if (this.transWorktableCamProgram_ != null)
        hash ^= this.TransWorktableCamProgram.GetHashCode();
      if (this.Completeness != 0U)
        hash ^= this.Completeness.GetHashCode();
      if (this._unknownFields != null)
        hash ^= this._unknownFields.GetHashCode();
      return hash;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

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
      if (this.Id != 0U)
      {
        output.WriteRawTag(8);
        output.WriteUInt32(this.Id);
      }
      this.fixtureIds_.WriteTo(ref output, Stock._repeated_fixtureIds_codec);
      if (this.GeomType != 0U)
      {
        output.WriteRawTag(24);
        output.WriteUInt32(this.GeomType);
      }
      this.geomSize_.WriteTo(ref output, Stock._repeated_geomSize_codec);
      if (this.SkuCode.Length != 0)
      {
        output.WriteRawTag(42);
        output.WriteString(this.SkuCode);
      }
      if (this.transWorktableStock_ != null)
      {
        output.WriteRawTag(50);
        output.WriteMessage(this.TransWorktableStock);
      }
      if (this.StockCornerDetected)
      {
        output.WriteRawTag(56);
        output.WriteBool(this.StockCornerDetected);
      }
      this.invadedFixture2DContours_.WriteTo(ref output, Stock._repeated_invadedFixture2DContours_codec);
      if (this.points_ != null)
      {
        output.WriteRawTag(74);
        output.WriteMessage(this.Points);
      }
      if (this.ModelId.Length != 0)
      {
        output.WriteRawTag(82);
        output.WriteString(this.ModelId);
      }
      if (this.transWorktableCamProgram_ != null)
      {
        output.WriteRawTag(90);
        output.WriteMessage(this.TransWorktableCamProgram);
      }
      if (this.Completeness != 0U)
      {
        output.WriteRawTag(96);
        output.WriteUInt32(this.Completeness);
      }
      if (this._unknownFields == null)
        return;
      this._unknownFields.WriteTo(ref output);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
      int size = 0;
      if (this.Id != 0U)
        size += 1 + CodedOutputStream.ComputeUInt32Size(this.Id);
      size += this.fixtureIds_.CalculateSize(Stock._repeated_fixtureIds_codec);
      if (this.GeomType != 0U)
        size += 1 + CodedOutputStream.ComputeUInt32Size(this.GeomType);
      size += this.geomSize_.CalculateSize(Stock._repeated_geomSize_codec);
      if (this.SkuCode.Length != 0)
        size += 1 + CodedOutputStream.ComputeStringSize(this.SkuCode);
      if (this.transWorktableStock_ != null)
        size += 1 + CodedOutputStream.ComputeMessageSize(this.TransWorktableStock);
      if (this.StockCornerDetected)
        size += 2;
      size += this.invadedFixture2DContours_.CalculateSize(Stock._repeated_invadedFixture2DContours_codec);
      if (this.points_ != null)
        size += 1 + CodedOutputStream.ComputeMessageSize(this.Points);
      if (this.ModelId.Length != 0)
        size += 1 + CodedOutputStream.ComputeStringSize(this.ModelId);
      if (this.transWorktableCamProgram_ != null)
        size += 1 + CodedOutputStream.ComputeMessageSize(this.TransWorktableCamProgram);
      if (this.Completeness != 0U)
        size += 1 + CodedOutputStream.ComputeUInt32Size(this.Completeness);
      if (this._unknownFields != null)
        size += this._unknownFields.CalculateSize();
      return size;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(Stock other)
    {
      if (other == null)
        return;
      if (other.Id != 0U)
        this.Id = other.Id;
      this.fixtureIds_.Add(other.fixtureIds_);
      if (other.GeomType != 0U)
        this.GeomType = other.GeomType;
      this.geomSize_.Add(other.geomSize_);
      if (other.SkuCode.Length != 0)
        this.SkuCode = other.SkuCode;
      if (other.transWorktableStock_ != null)
      {
        if (this.transWorktableStock_ == null)
          this.TransWorktableStock = new Transform();
        this.TransWorktableStock.MergeFrom(other.TransWorktableStock);
      }
      if (other.StockCornerDetected)
        this.StockCornerDetected = other.StockCornerDetected;
      this.invadedFixture2DContours_.Add(other.invadedFixture2DContours_);
      if (other.points_ != null)
      {
        if (this.points_ == null)
          this.Points = new PointCloud2();
        this.Points.MergeFrom(other.Points);
      }
      if (other.ModelId.Length != 0)
        this.ModelId = other.ModelId;
      if (other.transWorktableCamProgram_ != null)
      {
        if (this.transWorktableCamProgram_ == null)
          this.TransWorktableCamProgram = new Transform();
        this.TransWorktableCamProgram.MergeFrom(other.TransWorktableCamProgram);
      }
      if (other.Completeness != 0U)
        this.Completeness = other.Completeness;
      this._unknownFields = UnknownFieldSet.MergeFrom(this._unknownFields, other._unknownFields);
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
      while ((tag = input.ReadTag()) != 0U)
      {
        switch (tag)
        {
          case 8:
            this.Id = input.ReadUInt32();
            continue;
          case 16:
          case 18:
            this.fixtureIds_.AddEntriesFrom(ref input, Stock._repeated_fixtureIds_codec);
            continue;
          case 24:
            this.GeomType = input.ReadUInt32();
            continue;
          case 34:
          case 37:
            this.geomSize_.AddEntriesFrom(ref input, Stock._repeated_geomSize_codec);
            continue;
          case 42:
            this.SkuCode = input.ReadString();
            continue;
          case 50:
            if (this.transWorktableStock_ == null)
              this.TransWorktableStock = new Transform();
            input.ReadMessage(this.TransWorktableStock);
            continue;
          case 56:
            this.StockCornerDetected = input.ReadBool();
            continue;
          case 66:
            this.invadedFixture2DContours_.AddEntriesFrom(ref input, Stock._repeated_invadedFixture2DContours_codec);
            continue;
          case 74:
            if (this.points_ == null)
              this.Points = new PointCloud2();
            input.ReadMessage(this.Points);
            continue;
          case 82:
            this.ModelId = input.ReadString();
            continue;
          case 90:
            if (this.transWorktableCamProgram_ == null)
              this.TransWorktableCamProgram = new Transform();
            input.ReadMessage(this.TransWorktableCamProgram);
            continue;
          case 96:
            this.Completeness = input.ReadUInt32();
            continue;
          default:
            this._unknownFields = UnknownFieldSet.MergeFieldFrom(this._unknownFields, ref input);
            continue;
        }
      }
    }
  }
  public sealed class SyncReconstructionResultRequest : 
    IMessage<SyncReconstructionResultRequest>,
    IMessage,
    IEquatable<SyncReconstructionResultRequest>,
    IDeepCloneable<SyncReconstructionResultRequest>,
    IBufferMessage
  {
    private static readonly MessageParser<SyncReconstructionResultRequest> _parser = new MessageParser<SyncReconstructionResultRequest>(() => new SyncReconstructionResultRequest());
    private UnknownFieldSet _unknownFields;
    public const int SetupIdxFieldNumber = 1;
    private uint setupIdx_;
    public const int RetFieldNumber = 2;
    private int ret_;
    public const int StocksFieldNumber = 3;
    private static readonly FieldCodec<Stock> _repeated_stocks_codec = FieldCodec.ForMessage<Stock>(26U, Stock.Parser);
    private readonly RepeatedField<Stock> stocks_ = new RepeatedField<Stock>();
    public const int FixturesFieldNumber = 4;
    private static readonly FieldCodec<Fixture> _repeated_fixtures_codec = FieldCodec.ForMessage<Fixture>(34U, Fixture.Parser);
    private readonly RepeatedField<Fixture> fixtures_ = new RepeatedField<Fixture>();

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageParser<SyncReconstructionResultRequest> Parser => SyncReconstructionResultRequest._parser;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static MessageDescriptor Descriptor => SyncReconstructionResultReflection.Descriptor.MessageTypes[4];

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    MessageDescriptor IMessage.Descriptor => SyncReconstructionResultRequest.Descriptor;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public SyncReconstructionResultRequest()
    {
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public SyncReconstructionResultRequest(SyncReconstructionResultRequest other)
      : this()
    {
      this.setupIdx_ = other.setupIdx_;
      this.ret_ = other.ret_;
      this.stocks_ = other.stocks_.Clone();
      this.fixtures_ = other.fixtures_.Clone();
      this._unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public SyncReconstructionResultRequest Clone()
    {
      return new SyncReconstructionResultRequest(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public uint SetupIdx
    {
      get => this.setupIdx_;
      set => this.setupIdx_ = value;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int Ret
    {
      get => this.ret_;
      set => this.ret_ = value;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public RepeatedField<Stock> Stocks => this.stocks_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public RepeatedField<Fixture> Fixtures => this.fixtures_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object other) => this.Equals(other as SyncReconstructionResultRequest);

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(SyncReconstructionResultRequest other)
    {
      if (other == null)
        return false;
      if (other == this)
        return true;
      if (this.SetupIdx != other.SetupIdx)
        return false;
      if (this.Ret != other.Ret)
        return false;
      if (!this.stocks_.Equals(other.stocks_))
        return false;
      if (!this.fixtures_.Equals(other.fixtures_))
        return false;
      return object.Equals(this._unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
      int hash = 1;
      if (this.SetupIdx != 0U)
        hash ^= this.SetupIdx.GetHashCode();
      if (this.Ret != 0)
        hash ^= this.Ret.GetHashCode();
      hash ^= this.stocks_.GetHashCode();
      hash ^= this.fixtures_.GetHashCode();
      if (this._unknownFields != null)
        hash ^= this._unknownFields.GetHashCode();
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
      if (this.SetupIdx != 0U)
      {
        output.WriteRawTag(8);
        output.WriteUInt32(this.SetupIdx);
      }
      if (this.Ret != 0)
      {
        output.WriteRawTag(16);
        output.WriteInt32(this.Ret);
      }
      this.stocks_.WriteTo(ref output, SyncReconstructionResultRequest._repeated_stocks_codec);
      this.fixtures_.WriteTo(ref output, SyncReconstructionResultRequest._repeated_fixtures_codec);
      if (this._unknownFields == null)
        return;
      this._unknownFields.WriteTo(ref output);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
      int size = 0;
      if (this.SetupIdx != 0U)
        size += 1 + CodedOutputStream.ComputeUInt32Size(this.SetupIdx);
      if (this.Ret != 0)
        size += 1 + CodedOutputStream.ComputeInt32Size(this.Ret);
      size += this.stocks_.CalculateSize(SyncReconstructionResultRequest._repeated_stocks_codec);
      size += this.fixtures_.CalculateSize(SyncReconstructionResultRequest._repeated_fixtures_codec);
      if (this._unknownFields != null)
        size += this._unknownFields.CalculateSize();
      return size;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(SyncReconstructionResultRequest other)
    {
      if (other == null)
        return;
      if (other.SetupIdx != 0U)
        this.SetupIdx = other.SetupIdx;
      if (other.Ret != 0)
        this.Ret = other.Ret;
      this.stocks_.Add(other.stocks_);
      this.fixtures_.Add(other.fixtures_);
      this._unknownFields = UnknownFieldSet.MergeFrom(this._unknownFields, other._unknownFields);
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
      while ((tag = input.ReadTag()) != 0U)
      {
        switch (tag)
        {
          case 8:
            this.SetupIdx = input.ReadUInt32();
            continue;
          case 16:
            this.Ret = input.ReadInt32();
            continue;
          case 26:
            this.stocks_.AddEntriesFrom(ref input, SyncReconstructionResultRequest._repeated_stocks_codec);
            continue;
          case 34:
            this.fixtures_.AddEntriesFrom(ref input, SyncReconstructionResultRequest._repeated_fixtures_codec);
            continue;
          default:
            this._unknownFields = UnknownFieldSet.MergeFieldFrom(this._unknownFields, ref input);
            continue;
        }
      }
    }
  }
}
