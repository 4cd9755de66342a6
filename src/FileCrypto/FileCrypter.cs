/*
 * Encrypts and decrypts strings and whole files with DES, deriving both the key and the IV from
 * the UTF-8 bytes of a password through CreateKey. Strings pass through a MemoryStream and come
 * back as Base64. Files are read whole and written through a CryptoStream to a path whose
 * extension is swapped for the caller's. Decryption reads the encrypted file in 256-byte chunks
 * into a similarly renamed file. Each method builds its own provider, so calls share no state, but
 * decrypting needs the same password that encrypting used so that the same key and IV are rebuilt.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
namespace FileCrypto{
    public class FileCrypter{
        public string GetExtension(string path){
            FileInfo info=new FileInfo(path);
            // 拡張子の表示
            return info.Extension;
        }

        public void DeleteFile(string path){
            File.Delete(path);
        }
#region "暗号化"
        
    /// <summary>
    /// Folds source into exactly length bytes. A source no longer than length is copied and the
    /// rest stays zero. A longer source is XORed in cyclically: with length 8 and 10 source bytes,
    /// bytes 0 to 7 fill result, then bytes 8 and 9 are XORed into result[0] and result[1].
    /// </summary>
    private byte[] CreateKey( byte[] source, int length){//   (暗号化キーの生成用)

        byte[] result=new byte[length];
        if (source.Length<=length) 
        {
            for (int i=0;i<source.Length;i++) 
            {
                result[i]=source[i];
            }
        }else 
        {
            int position=0;
            for (int i=0;i<source.Length;i++) 
            {
                // Wrapping position back to 0 keeps every extra source byte inside result.
                result[position++]^=source[i];
                if (position>=result.Length) 
                {
                    position=0;
                }
            }
        }
        return result;
    }

      public  string EncryptString(string text,string password){//  (暗号化するパスワードを指定してね)


                     
        byte[] data=Encoding.UTF8.GetBytes(text);
        DESCryptoServiceProvider des=new DESCryptoServiceProvider();
        byte[] passwordBytes=Encoding.UTF8.GetBytes(password);
        // パスキーのセット
        des.Key=CreateKey(passwordBytes,des.Key.Length);
        // DecryptString rebuilds this same Key and IV from the password, which is what lets it
        // reverse this output.
        des.IV=CreateKey(passwordBytes,des.IV.Length);

        MemoryStream memoryStream=new MemoryStream();
        
        // 暗号のセット
        ICryptoTransform encryptor=des.CreateEncryptor();
        CryptoStream cryptoStream=new CryptoStream(memoryStream,encryptor,CryptoStreamMode.Write);
       
      
      
            // *** 書き込みの場合 ***
        cryptoStream.Write(data,0,data.Length);
        // Writes the padded last block; without it, ToArray below would return ciphertext missing
        // its final block.
        cryptoStream.FlushFinalBlock();

        byte[] encrypted=memoryStream.ToArray();
        
       

        cryptoStream.Close();
        memoryStream.Close();

        // Base64 lets the ciphertext travel as text; DecryptString undoes it with
        // FromBase64String.
        return System.Convert.ToBase64String(encrypted);        
    }


      public  string DecryptString(string cipherText,string password){//     (パスワードを入力してね)

        DESCryptoServiceProvider des=new DESCryptoServiceProvider();
        byte[] passwordBytes=Encoding.UTF8.GetBytes(password);
        // パスキーのセット
        des.Key=CreateKey(passwordBytes,des.Key.Length);
        des.IV=CreateKey(passwordBytes,des.IV.Length);

        // Throws FormatException if cipherText is not valid Base64.
        byte[] encrypted=System.Convert.FromBase64String(cipherText);        
        MemoryStream memoryStream=new MemoryStream(encrypted);
        
        // 暗号のセット
        ICryptoTransform decryptor=des.CreateDecryptor();
        CryptoStream cryptoStream=new CryptoStream(memoryStream,decryptor,CryptoStreamMode.Read);

            // *** 読み込みの場合 ***
        StreamReader reader=new StreamReader(cryptoStream,Encoding.UTF8);
        // Decryption happens while reading; a wrong password usually fails the padding check here
        // and throws instead of returning text.
        string result=reader.ReadToEnd();
        reader.Close();
        cryptoStream.Close();
        memoryStream.Close();

        return result;
    }
     public void EncryptFile(string path,string password,string extension){//  暗号化(ファイル名、暗号化キー、暗号化ファイルの拡張子)

        // 暗号化するファイルを読み込む
        FileStream input=new FileStream(path,FileMode.Open,FileAccess.Read);            
        byte[] data=new byte[input.Length];
        input.Read(data,0,data.Length);
        input.Close();


        DESCryptoServiceProvider des=new DESCryptoServiceProvider();
        byte[] passwordBytes=Encoding.UTF8.GetBytes(password);
        // パスキーのセット
        des.Key=CreateKey(passwordBytes,des.Key.Length);
        des.IV=CreateKey(passwordBytes,des.IV.Length);

        // 初期の拡張子を消す
        path=path.Substring(0,path.Length-GetExtension(path).Length);
        // 暗号化した拡張子の作り完了
        string outputPath=path+extension;
        
                
        // For "doc.txt" and extension ".enc", GetExtension gives ".txt", four characters are cut,
        // and the output is "doc.enc"; FileMode.Create overwrites any existing file of that name.
        FileStream output=new FileStream(outputPath,FileMode.Create,FileAccess.Write);

        // 暗号のセット
        ICryptoTransform encryptor=des.CreateEncryptor();
        CryptoStream cryptoStream=new CryptoStream(output,encryptor,CryptoStreamMode.Write);

        // 暗号化したファイルを書き込む
        try
        {
            cryptoStream.Write(data,0,data.Length);
        
            // Closing the CryptoStream flushes the final padded block into output; if writing
            // fails, the catch closes output and rethrows.
            cryptoStream.Close();                         
        }
        catch
        {
            // 書き込めなければファイルを閉じる
            output.Close();
            throw;
        }
        output.Close();
    }

      public void DecryptFile(string path,string password,string key,string extension){//    (暗号化ファイル開く時のファイル名と、読み込むためのキーだが、パスワードと同じやで。できたファイル名の拡張子を変えたければコレ。)

        DESCryptoServiceProvider des=new DESCryptoServiceProvider();
        byte[] passwordBytes=Encoding.UTF8.GetBytes(password);  
      // パスキーのセット
        des.Key=CreateKey(passwordBytes,des.Key.Length);
        des.IV=CreateKey(passwordBytes,des.IV.Length);

        // 暗号化したファイルを読み込む
        FileStream input=new FileStream(path,FileMode.Open,FileAccess.Read);
       
        // 暗号のセット
        ICryptoTransform decryptor=des.CreateDecryptor();
        CryptoStream cryptoStream=new CryptoStream(input,decryptor,CryptoStreamMode.Read);

        // 暗号化しているファイルの拡張子を変更可能
        path=path.Substring(0,path.Length-GetExtension(path).Length);
        string outputPath=path+extension;

        FileStream output=new FileStream(outputPath,FileMode.Create,FileAccess.Write);

        // 読み込んだファイルを書きだす
        byte[] buffer=new byte[256];
        int read;

        try
        {
            // Read returns 0 at the end of the decrypted data, with the padding already removed; a
            // wrong password tends to throw inside this loop.
            while((read=cryptoStream.Read(buffer,0,buffer.Length))>0)
            {
                output.Write(buffer,0,read);
            }
        }
        catch
        {
            // 復号できなければファイルを閉じ、書きかけのファイルを消す
            input.Close();
            output.Close();
            // Deletes the half-written output after both streams are closed, so a failed
            // decryption leaves no partial file behind.
            DeleteFile(outputPath);
            throw;
        }

        // The CryptoStream is closed before the file streams it wraps and writes to.
        cryptoStream.Close();       
        input.Close();
        output.Close();
    }
#endregion
    }
    }
