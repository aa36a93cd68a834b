/*
 * Provides static helpers: refilling shared product lists reached through List, fetching a remote
 * image as a Bitmap, checking a phone number's shape, and a symmetric Triple DES string cipher.
 * AddProductPrepaid and setPasca each clear a shared list before refilling it, so whatever a
 * screen read from that list before is replaced. Encrypt and Decrypt derive their key in the same
 * way, so text round-trips only when both are called with the same useHashing flag.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Jos.Client;
using Java.Lang;
using Android.Support.V7.App;

namespace RenreTix
{
    /// <summary>
    /// Keeps no state of its own; its list methods write straight into static lists reached through
    /// List.
    /// </summary>
    public class AlderixUtils
    {
        /// <summary>
        /// Rebuilds ListGlobalPembelian from ListProduct, keeping only the products whose
        /// KodeOperator equals Type, in the same order as ListProduct.
        /// </summary>
        internal static void AddProductPrepaid(string Type)
        {

            // Clearing first means a second call with another Type replaces the earlier selection
            // instead of appending to it.
            List.ListGlobalPembelian.Items.Clear();

            for (int i = 0; i < List.ListProduct.Items.Count; i++)
            {
                // A fresh Produk is filled from each source item before the filter runs, and only
                // the matching ones are added.
                List.Produk p = new List.Produk();
                p.KodeOperator = List.ListProduct.Items[i].KodeOperator;
                p.kodeProduk = List.ListProduct.Items[i].kodeProduk;
                // Leading whitespace is removed from the name, so " Pulsa 5" is stored as "Pulsa
                // 5"; trailing spaces stay.
                p.NamaProduk = List.ListProduct.Items[i].NamaProduk.TrimStart();
                p.HargaJual = List.ListProduct.Items[i].HargaJual;
                p.Promo = List.ListProduct.Items[i].Promo;
                p.Status = List.ListProduct.Items[i].Status;


                // The comparison ignores case, so a Type of "tsel" matches a KodeOperator of
                // "TSEL"; a null Type matches nothing and leaves the list empty.
                if (p.KodeOperator.Equals(Type, StringComparison.InvariantCultureIgnoreCase))
                {
                    List.ListGlobalPembelian.Items.Add(p);
                }
            }
        }

        /// <summary>
        /// Replaces ListProdukPasca with a fixed set of entries chosen by type, each with a display
        /// name, drawable id and Kode.
        /// </summary>
        internal static void setPasca(int type)
        {

            List.ListProdukPasca.Items.Clear();

            // The checks are separate ifs, but at most one can match a given value; type 4, or any
            // value other than 0, 1, 2, 3, 5 or 6, leaves the list empty after the Clear.
            if (type == 0)
            {
                // In every group only the first entry has Checked set to true, so that entry
                // starts out as the selected one.
                List.ListProdukPasca.Items.Add(new List.ProdukPasca() { NamaProduk = "XL Prioritas", Checked = true, Image = Resource.Drawable.item_xl, Kode = "XL" });
                List.ListProdukPasca.Items.Add(new List.ProdukPasca() { NamaProduk = "Telkomsel Halo", Checked = false, Image = Resource.Drawable.item_telkomsel, Kode = "HALO" });
                List.ListProdukPasca.Items.Add(new List.ProdukPasca() { NamaProduk = "Three Pascabayar", Checked = false, Image = Resource.Drawable.item_three, Kode = "THREE" });
                List.ListProdukPasca.Items.Add(new List.ProdukPasca() { NamaProduk = "Smart Pascabayar", Checked = false, Image = Resource.Drawable.item_smartfren, Kode = "SMART" });
                List.ListProdukPasca.Items.Add(new List.ProdukPasca() { NamaProduk = "Indosat Matrix", Checked = false, Image = Resource.Drawable.item_indosat, Kode = "INDOSAT" });
            }
            if (type == 1)
            {
                List.ListProdukPasca.Items.Add(new List.ProdukPasca() { NamaProduk = "PLN Pascabayar", Checked = true, Image = Resource.Drawable.item_pln, Kode = "PLN" });
            }
            if (type == 2)
            {
                List.ListProdukPasca.Items.Add(new List.ProdukPasca() { NamaProduk = "Speedy", Checked = true, Image = Resource.Drawable.item_speedy, Kode = "SPEEDY" });
                List.ListProdukPasca.Items.Add(new List.ProdukPasca() { NamaProduk = "Telkom", Checked = false, Image = Resource.Drawable.item_telkom, Kode = "TELKOM" });
                List.ListProdukPasca.Items.Add(new List.ProdukPasca() { NamaProduk = "TELKOM VISION", Checked = false, Image = Resource.Drawable.item_telkomvison, Kode = "TELVIS" });
            }
            if (type == 3)
            {
                List.ListProdukPasca.Items.Add(new List.ProdukPasca() { NamaProduk = "BIG TV", Checked = true, Image = Resource.Drawable.item_big_tv, Kode = "BIGTV" });
                List.ListProdukPasca.Items.Add(new List.ProdukPasca() { NamaProduk = "INDOVISION", Checked = false, Image = Resource.Drawable.item_indovision, Kode = "INDO" });
                List.ListProdukPasca.Items.Add(new List.ProdukPasca() { NamaProduk = "INNOVATE TV", Checked = false, Image = Resource.Drawable.item_innovate, Kode = "INNO" });
                List.ListProdukPasca.Items.Add(new List.ProdukPasca() { NamaProduk = "NEX MEDIA", Checked = false, Image = Resource.Drawable.item_nex_media, Kode = "NEX" });
                List.ListProdukPasca.Items.Add(new List.ProdukPasca() { NamaProduk = "ORANGE TV PASCABAYAR", Checked = false, Image = Resource.Drawable.item_orange_tv, Kode = "ORANGE" });
                List.ListProdukPasca.Items.Add(new List.ProdukPasca() { NamaProduk = "TOPAS TV", Checked = false, Image = Resource.Drawable.item_topas_tv, Kode = "TOPAS" });
            }
            if (type == 5)
            {
                List.ListProdukPasca.Items.Add(new List.ProdukPasca() { NamaProduk = "BUSSAN AUTO FINANCE", Checked = true, Image = Resource.Drawable.BAF, Kode = "BAF" });
                List.ListProdukPasca.Items.Add(new List.ProdukPasca() { NamaProduk = "COLUMBIA", Checked = false, Image = Resource.Drawable.item_columbia, Kode = "CLMB" });
                List.ListProdukPasca.Items.Add(new List.ProdukPasca() { NamaProduk = "FIF", Checked = false, Image = Resource.Drawable.item_fif, Kode = "FIF" });
                List.ListProdukPasca.Items.Add(new List.ProdukPasca() { NamaProduk = "MEGA AUTO FINANCE", Checked = false, Image = Resource.Drawable.item_mega, Kode = "MAF" });
                List.ListProdukPasca.Items.Add(new List.ProdukPasca() { NamaProduk = "MEGA CENTRAL FINANCE", Checked = false, Image = Resource.Drawable.item_mcf, Kode = "MCF" });
                List.ListProdukPasca.Items.Add(new List.ProdukPasca() { NamaProduk = "SUMMIT OTO FINANCE", Checked = false, Image = Resource.Drawable.item_otof, Kode = "OTO" });
                List.ListProdukPasca.Items.Add(new List.ProdukPasca() { NamaProduk = "WOM MULTIFINANCE", Checked = false, Image = Resource.Drawable.item_wom, Kode = "WOM" });
                List.ListProdukPasca.Items.Add(new List.ProdukPasca() { NamaProduk = "ADIRA FINANCE", Checked = false, Image = Resource.Drawable.item_adira, Kode = "ADIRA" });
            }
            if (type == 6)
            {
                List.ListProdukPasca.Items.Add(new List.ProdukPasca() { NamaProduk = "BPJS KESEHATAN", Checked = true, Image = Resource.Drawable.item_bpjs_kesehatan, Kode = "BPJSKES" });
            }
        }

        /// <summary>
        /// Downloads the bytes at url and decodes them into a Bitmap, returning null if the
        /// download fails, returns no bytes, or cannot be decoded.
        /// </summary>
        internal static Bitmap GetImageBitmapFromUrl(string url)
        {
            Bitmap imageBitmap = null;

            using (var webClient = new WebClient())
            {
                try
                {
                    // DownloadData is synchronous, so the calling thread waits until the whole
                    // response has arrived.
                    var imageBytes = webClient.DownloadData(url);
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        // DecodeByteArray itself returns null when the bytes are not a supported
                        // image format.
                        imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }
                catch (System.Exception ex)
                {
                    ex.ToString();
                    // Every exception from the download or the decode ends here, so callers see
                    // only a null result and no error.
                    return null;
                }
            }

            return imageBitmap;


        }

        /// <summary>
        /// Checks only length and characters: true for 10 to 13 characters made up of digits, '+'
        /// and '-'; a null argument throws on the Length read.
        /// </summary>
        public static bool IsNoHandphone(string NoHP)
        {
            bool b = false;


            // Lengths 10 through 13 pass, so "081234567" (9) fails and "0812345678" (10) goes on
            // to the character check.
            if (NoHP.Length > 9 && NoHP.Length < 14)
            {
                for (int i = 0; i < NoHP.Length; i++)
                {
                    char n = NoHP[i];


                    // Codes 48 to 57 are '0' to '9'; '+' and '-' are accepted at any position and
                    // any number of times, so "+62-812-3456" (12 characters) returns true.
                    if (n < 48 || n > 57)
                    {
                        if (n != '+' && n != '-')
                        {
                            b = false; return b;
                        }
                    }

                }
                // Reached only after every character has passed, since the first bad one returns
                // false at once.
                b = true;
                return b;
            }
            else
            {
                return b;
            }

        }
    }

   
    /// <summary>
    /// Despite the name, this performs Triple DES encryption; MD5 is used only to turn the key
    /// string into a key when useHashing is true.
    /// </summary>
    public class Md5
    {
        /// <summary>
        /// Encrypts the UTF-8 bytes of toEncrypt with Triple DES and returns the ciphertext as
        /// Base64.
        /// </summary>
        public static string Encrypt(string toEncrypt, bool useHashing)
        {
            byte[] keyArray;
            byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(toEncrypt);

            if (useHashing == true)
            {
                System.Security.Cryptography.MD5CryptoServiceProvider hashmd5 = new
                        System.Security.Cryptography.MD5CryptoServiceProvider();
                // The MD5 digest is 16 bytes, which TripleDES accepts as a two-part key.
                keyArray = hashmd5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("YOUR_ENCRYPTION_KEY"));
                hashmd5.Clear();
            }
            else
            {
                // Without hashing, the key string's raw UTF-8 bytes are the key, so they must be
                // 16 or 24 bytes long or the Key setter throws.
                keyArray = System.Text.Encoding.UTF8.GetBytes("YOUR_ENCRYPTION_KEY");
            }

            System.Security.Cryptography.TripleDESCryptoServiceProvider tdes = new
                    System.Security.Cryptography.TripleDESCryptoServiceProvider();

            tdes.Key = keyArray;
            // ECB encrypts each 8-byte block on its own, so equal inputs always give equal
            // outputs; PKCS7 pads to the next multiple of 8, for example 5 bytes become 8 and 8
            // bytes become 16.
            tdes.Mode = System.Security.Cryptography.CipherMode.ECB;
            tdes.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

            System.Security.Cryptography.ICryptoTransform cTransform = tdes.CreateEncryptor();
            byte[] ArrayResult =
                cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

            tdes.Clear();

            // Base64 output is 4 characters per 3 bytes, so one 8-byte block becomes 12
            // characters.
            return Convert.ToBase64String(ArrayResult, 0, ArrayResult.Length);
        }

        /// <summary>
        /// Decrypt some text and return string.
        /// </summary>
        /// <param name="cipherString">string to be decrypted</param>
        /// <param name="useHashing">Was Hashing used for encrypting</param>
        /// <returns></returns>
        public static string Decrypt(string cipherString, bool useHashing)
        {
            // Reverses Encrypt: Base64-decodes, decrypts with the key derived the same way, strips
            // the PKCS7 padding and reads the result as UTF-8.
            byte[] keyArray;
            // Input that is not valid Base64 throws FormatException here, before any decryption.
            byte[] toEncryptArray = Convert.FromBase64String(cipherString);
            // useHashing must match the value given to Encrypt, since the two branches produce
            // different keys.
            if (useHashing == true)
            {
                System.Security.Cryptography.MD5CryptoServiceProvider hashmd5 = new
                        System.Security.Cryptography.MD5CryptoServiceProvider();
                keyArray = hashmd5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("YOUR_ENCRYPTION_KEY"));
                hashmd5.Clear();
            }
            else
            {
                keyArray = System.Text.Encoding.UTF8.GetBytes("YOUR_ENCRYPTION_KEY");
            }

            System.Security.Cryptography.TripleDESCryptoServiceProvider tdes = new
                    System.Security.Cryptography.TripleDESCryptoServiceProvider();

            tdes.Key = keyArray;
            tdes.Mode = System.Security.Cryptography.CipherMode.ECB;
            tdes.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

            System.Security.Cryptography.ICryptoTransform cTransform = tdes.CreateDecryptor();
            byte[] ArrayResult =
                cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

            tdes.Clear();

            return System.Text.Encoding.UTF8.GetString(ArrayResult);
        }

    }

}
