/*
 * Writes, deletes one, or deletes all images on a scale, always opening the client as an Sm5100
 * scale. A write reads the image file from disk, wraps its bytes in a TwsImage and sizes the
 * record before sending it. Each method returns "1" on success or "Exception : " with the error
 * text.
 */
using System;
using System.IO;
using Digi.Tws;
using Digi.Tws.Entities;
using Digi.Tws.Metadata;

namespace TWS.DALRAVIA
{
    public class GALVONEX_TWS_IMAGE
    {
        public static string Img_ecritureBalPC(string hostName, int port, int codeImage, string cheminImg)
        {
            try
            {
                // The scale type is fixed here rather than passed in by the caller.
                ScaleType st = ScaleType.Sm5100;

                // A missing or unreadable path surfaces as an IOException, caught below;
                // exceptions that are not IOException or TwsException still propagate.
                byte[] data = File.ReadAllBytes(cheminImg);
                TwsImage twsImage = new TwsImage { 
                                                        Code = codeImage, 
                                                        Stride = 5, 
                                                        Data = data 
                                                 };
                // The record size is set from the image data before the write.
                twsImage.SetEffectiveRecordSize(TwsMetadataManager.Default);

                using (var twsClient = DALRAVIA_DLL.TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, st))
                {
                    // The image is written under its Code, taken from codeImage.
                    twsClient.WriteEntity(twsImage);
                }

            }
            catch (TwsException ex)
            {
                return "Exception : " + ex.ToString();
            }
            catch (IOException ex)
            {
                return "Exception : " + ex.ToString();
            }
            return "1";
        }

        public static string Img_supprimeBalPC_ALL(string hostName, int port)
        {
            try
            {
              using (var twsClient = DALRAVIA_DLL.TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, ScaleType.Sm5100))
                    twsClient.DeleteFile<TwsImage>();
            }
            catch (TwsException ex)
            {
                return "Exception : " + ex.ToString();
            }
            return "1";
        }
        public static string Img_supprimeBalPC(string hostName, int port, int idImage)
        {
            try
            {
                // Only Code is set, since DeleteEntity needs just the key to find the record to
                // remove.
                TwsImage twsImage = new TwsImage();
                twsImage.Code = idImage;
                ScaleType st = ScaleType.Sm5100;

                using (var twsClient = DALRAVIA_DLL.TwsClientFactory.CreateTwsClient(hostName, port, TwsMetadataManager.Default, st))
                    twsClient.DeleteEntity(twsImage);
            }
            catch (TwsException ex)
            {
                return "Exception : " + ex.ToString();
            }
            return "1";
        }
    }
}
