/*
 * Builds an AmazonS3Client for a region from a shared credentials file, using the profile named by
 * EncodedStringTable.DecodeProfileName. It returns null when that profile is absent or yields no
 * credentials, and callers treat null as not ready.
 */
using System;
using Amazon;
using Amazon.Runtime;
using Amazon.Runtime.CredentialManagement;
using Amazon.S3;

namespace StringResources
{
    class S3ClientFactory
    {
        public static AmazonS3Client Create(string credFilePath, RegionEndpoint endpoint)
        {
            // S3クライアントのコンフィグ
            var cfg = new AmazonS3Config();

            cfg.RegionEndpoint = endpoint;

            // Ten-second request and read/write timeouts bound how long a single call can hang.
            cfg.Timeout = TimeSpan.FromSeconds(10);

            cfg.ReadWriteTimeout = TimeSpan.FromSeconds(10);

            // 認証情報
            var profileProvider = new SharedCredentialsFile(credFilePath);
            CredentialProfile profile = null;
            if (!profileProvider.TryGetProfile(EncodedStringTable.DecodeProfileName(), out profile))
            {
                return null;
            }
           
            AWSCredentials credential = null;
            if (!AWSCredentialsFactory.TryGetAWSCredentials(profile, profileProvider, out credential))
            {
                return null;
            }

            return new AmazonS3Client(credential, cfg);
        }

    }
}
