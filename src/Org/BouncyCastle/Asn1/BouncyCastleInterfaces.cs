/*
 * Declares BouncyCastle parser interfaces for ASN.1 octet strings, sequences, sets, tagged and
 * application-specific objects, each also an IAsn1Convertible. It also declares the key-pair
 * generator and basic key-agreement contracts.
 */
namespace Org.BouncyCastle.Asn1
{
    public interface Asn1OctetStringParser : IAsn1Convertible
    {
        System.IO.Stream GetOctetStream();
    }

    public interface Asn1SequenceParser : IAsn1Convertible
    {
        IAsn1Convertible ReadObject();
    }

    public interface Asn1SetParser : IAsn1Convertible
    {
        IAsn1Convertible ReadObject();
    }

    /// <summary>
    /// GetObjectParser takes the tag and an explicit-tagging flag, so the caller chooses how the
    /// inner object is read.
    /// </summary>
    public interface Asn1TaggedObjectParser : IAsn1Convertible
    {
        int TagNo { get; }
        IAsn1Convertible GetObjectParser(int tag, bool isExplicit);
    }

    public interface IAsn1ApplicationSpecificParser : IAsn1Convertible
    {
        IAsn1Convertible ReadObject();
    }

    public interface IAsn1String
    {
        string GetString();
    }
}

namespace Org.BouncyCastle.Crypto
{
    public interface IAsymmetricCipherKeyPairGenerator
    {
        void Init(KeyGenerationParameters parameters);
        AsymmetricCipherKeyPair GenerateKeyPair();
    }

    /// <summary>
    /// Init takes this side's parameters, and CalculateAgreement takes the other side's public key
    /// and returns the result as a BigInteger.
    /// </summary>
    public interface IBasicAgreement
    {
        void Init(ICipherParameters parameters);
        int GetFieldSize();
        Org.BouncyCastle.Math.BigInteger CalculateAgreement(ICipherParameters pubKey);
    }
}
