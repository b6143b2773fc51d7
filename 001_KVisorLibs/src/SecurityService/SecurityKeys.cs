namespace K_Visor_Libs.SecurityService
{

    /// <summary>
    /// Класс, содержащий ключи шифрования
    /// </summary>
    public static class SecurityKeys
    {
        /// <summary>
        /// Публичный ключ
        /// </summary>
        public static string EncryptKey =
            "<RSAKeyValue>" +
              "<Modulus>" +
                "1d05m1WK3AElfmA7nk2oz3A20GJ2AKuQXl0pYIPvwXmeHpyh7sj2+k49tEG9dYWAeVeg7lZYLL1ZtEdnIderTLsOexOEoEbIYsI5lB0c7RYMsNodnJdhq2mtIsotk75uxNuAV6" +
                "xwB9e9uYpVLo6ClLCnMxCtJNUuf4THTsQbuX8=" +
              "</Modulus>" +
              "<Exponent>AQAB</Exponent>" +
            "</RSAKeyValue>";

        /// <summary>
        /// Приватный ключ
        /// </summary>
        public static string DecryptKey =
            "<RSAKeyValue>" +
              "<Modulus>" +
                "1d05m1WK3AElfmA7nk2oz3A20GJ2AKuQXl0pYIPvwXmeHpyh7sj2+k49tEG9dYWAeVeg7lZYLL1ZtEdnIderTLsOexOEoEbIYsI5lB0c7RYMsNodnJdhq2mtIsotk75uxNuAV6" +
                "xwB9e9uYpVLo6ClLCnMxCtJNUuf4THTsQbuX8=" +
              "</Modulus>" +
              "<Exponent>AQAB</Exponent>" +
              "<P>" +
                "PRIVATE_KEY_P_PLACEHOLDER" +
              "</P>" +
              "<Q>" +
                "PRIVATE_KEY_Q_PLACEHOLDER" +
              "</Q>" +
              "<DP>" +
                "PRIVATE_KEY_DP_PLACEHOLDER" +
              "</DP>" +
              "<DQ>" +
                "PRIVATE_KEY_DQ_PLACEHOLDER" +
              "</DQ>" +
              "<InverseQ>" +
                "PRIVATE_KEY_INVERSEQ_PLACEHOLDER" +
              "</InverseQ>" +
              "<D>" +
                "PRIVATE_KEY_D_PLACEHOLDER" +
              "</D>" +
            "</RSAKeyValue>";
    }
}
