// Replacement for SELDELOR's Blowfish cipher: CBC in place from a fixed iv, handing on to BouncyCastle's BlowfishEngine.
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;

namespace SELDELOR.Encryption
{
	public class Blowfish
	{
		ParametersWithIV mParameters;

		public Blowfish(byte[] key, byte[] iv)
		{
			mParameters = new ParametersWithIV(new KeyParameter(key), iv, 0, 8);
		}

		public void Encipher(byte[] data, int length)
		{
			process(true, data, length);
		}

		public void Decipher(byte[] data, int length)
		{
			process(false, data, length);
		}

		void process(bool encipher, byte[] data, int length)
		{
			CbcBlockCipher cipher = new CbcBlockCipher(new BlowfishEngine());
			cipher.Init(encipher, mParameters);
			for (int i = 0; i + 8 <= length; i += 8)
				cipher.ProcessBlock(data, i, data, i);
		}
	}
}
