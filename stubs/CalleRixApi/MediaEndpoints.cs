// Stand-in for the CalleRix server: media uploads (Base64 JSON and multipart) and the files and images under BaseImageUrl.
using System;
using System.IO;
using System.Linq;
using CalleRix.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.StaticFiles;

namespace CalleRixApi
{
    public static class MediaEndpoints
    {
        /// <summary>
        /// The picture sent for the seeded images (products, news, banners, weather icons): a 1x1 PNG.
        /// </summary>
        static readonly byte[] Placeholder = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAQAAAC1HAwCAAAAC0lEQVR42mNkYAAAAAYAAjCB0C8AAAAASUVORK5CYII=");

        static readonly FileExtensionContentTypeProvider ContentTypes = new FileExtensionContentTypeProvider();

        public static void Map(Api api)
        {
            var s = api.S;

            api.Post("/UploadMedia", c =>
            {
                var request = c.Json<MediaRequestModel>() ?? new MediaRequestModel();
                byte[] bytes;
                try
                {
                    bytes = Convert.FromBase64String(request.Base64 ?? "");
                }
                catch (FormatException)
                {
                    return Api.Fail("The file could not be read.");
                }
                if (bytes.Length == 0)
                {
                    return Api.Fail("The file is empty.");
                }
                var path = Save(s, request.DirToSave, request.FileEx, bytes);
                return Api.Ok(new UploadMediaModel { FileUrl = path, FileSize = bytes.Length });
            });

            api.Post("/UploadFiles", c =>
            {
                var file = c.Http.Request.HasFormContentType ? c.Http.Request.Form.Files.FirstOrDefault() : null;
                if (file == null || file.Length == 0)
                {
                    return Api.Json(new UploadVieoModel { IsSuccess = false, ErrorMessage = "No file was sent." }, 400);
                }
                using (var stream = new MemoryStream())
                {
                    file.CopyTo(stream);
                    var path = Save(s, c.Q("DriveToUpload"), file.FileName, stream.ToArray());
                    return new UploadVieoModel { IsSuccess = true, FileUrl = path, FileSize = (int)stream.Length };
                }
            });

            api.Get("/Uploads/{**path}", c =>
            {
                var path = "Uploads/" + c.Http.Request.RouteValues["path"];
                return s.Files.TryGetValue(path, out var bytes) ? Results.Bytes(bytes, ContentType(path)) : Results.NotFound();
            });

            api.Get("/images/{**path}", c => Results.Bytes(Placeholder, "image/png"));
        }

        /// <summary>
        /// Keeps an upload in memory under Uploads/{folder}/{new name}{extension}; the path is what FileUrl carries.
        /// </summary>
        static string Save(Store s, string folder, string nameOrExtension, byte[] bytes)
        {
            folder = new string((folder ?? "").Where(char.IsLetterOrDigit).ToArray());
            var extension = (nameOrExtension ?? "").StartsWith(".") ? nameOrExtension : Path.GetExtension(nameOrExtension ?? "");
            if (string.IsNullOrEmpty(extension) && !string.IsNullOrEmpty(nameOrExtension) && nameOrExtension.All(char.IsLetterOrDigit))
            {
                extension = "." + nameOrExtension;
            }
            var path = $"Uploads/{(folder.Length == 0 ? "Files" : folder)}/{Guid.NewGuid():N}{extension.ToLowerInvariant()}";
            s.Files[path] = bytes;
            s.Log($"Stored {path} ({bytes.Length} bytes)");
            return path;
        }

        static string ContentType(string path) => ContentTypes.TryGetContentType(path, out var type) ? type : "application/octet-stream";
    }
}
