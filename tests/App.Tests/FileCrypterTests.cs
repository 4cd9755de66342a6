/*
 * Checks FileCrypter round trips for strings and files, along with its file-name helpers. xUnit
 * builds a new instance for each test, so each test gets its own random temporary folder. The
 * constructor creates that folder and Dispose deletes it with its contents.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using FileCrypto;
using Xunit;

namespace App.Tests
{
    public class FileCrypterTests : IDisposable
    {
        private readonly FileCrypter crypter = new FileCrypter();
        /// <summary>
        /// The random name keeps tests and earlier runs from sharing files.
        /// </summary>
        private readonly string folder = Path.Combine( Path.GetTempPath(), Path.GetRandomFileName() );

        public FileCrypterTests()
        {
            Directory.CreateDirectory( folder );
        }

        public void Dispose()
        {
            Directory.Delete( folder, true );
        }

        [Fact]
        public void EncryptStringThenDecryptStringGivesTheTextBack()
        {
            string text = "暗号化のテスト: DES & UTF-8 ✓";
            string cipher = crypter.EncryptString( text, "password" );
            Assert.NotEqual( text, cipher );
            Assert.Equal( text, crypter.DecryptString( cipher, "password" ) );

            // A password longer than the 8-byte key is folded into it by XOR.
            string longPassword = "とても長いパスワードです";
            Assert.Equal( text, crypter.DecryptString( crypter.EncryptString( text, longPassword ), longPassword ) );
        }

        [Fact]
        public void DecryptStringWithAWrongPasswordThrows()
        {
            string cipher = crypter.EncryptString( "秘密の文", "right" );
            // A wrong password must throw rather than hand back unreadable text.
            Assert.Throws<CryptographicException>( () => crypter.DecryptString( cipher, "wrong" ) );
        }

        [Fact]
        public void EncryptFileThenDecryptFileGivesTheBytesBackUnderNewExtensions()
        {
            string path = Path.Combine( folder, "data.bin" );
            byte[] content = new byte[1000];
            new Random( 7 ).NextBytes( content );
            File.WriteAllBytes( path, content );

            crypter.EncryptFile( path, "鍵", ".enc" );
            string encrypted = Path.Combine( folder, "data.enc" );
            // 1000 bytes is already 125 whole blocks, yet the file still grows by a full block of
            // 8 to reach 1008.
            Assert.Equal( 1008, new FileInfo( encrypted ).Length );   // padded to whole 8-byte blocks

            // A wrong password throws, closes both files and leaves no partial output, so the
            // right password can then write the same name.
            string output = Path.Combine( folder, "data.out" );
            Assert.Throws<CryptographicException>( () => crypter.DecryptFile( encrypted, "違う", "違う", ".out" ) );
            Assert.False( File.Exists( output ) );
            crypter.DecryptFile( encrypted, "鍵", "鍵", ".out" );
            Assert.Equal( content, File.ReadAllBytes( output ) );
        }

        [Fact]
        public void GetExtensionAndDeleteFile()
        {
            string path = Path.Combine( folder, "name.part.txt" );
            File.WriteAllText( path, "x" );
            // Only the part after the last dot counts as the extension.
            Assert.Equal( ".txt", crypter.GetExtension( path ) );

            crypter.DeleteFile( path );
            Assert.False( File.Exists( path ) );
        }
    }
}
