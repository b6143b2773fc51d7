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
                "qWN9UvgE/8/P/0HqFb2+CvOUr036nae/nTkOmO238XQVoaVM16nbV24bb+SXUU4tqC67X3JzM6Dp6ruxSjGG8nfObeni77OjhO/zEQspR1Sv7HAp+Ye/Vcnf7/GmhbFZnJRWxK" +
                "00PZqUONyjZu2t2ADVQWCnA1zGQA3SCo376rc=" +
              "</Modulus>" +
              "<Exponent>AQAB</Exponent>" +
            "</RSAKeyValue>";

        /// <summary>
        /// Приватный ключ
        /// </summary>
        public static string DecryptKey =
            "<RSAKeyValue>" +
              "<Modulus>" +
                "qWN9UvgE/8/P/0HqFb2+CvOUr036nae/nTkOmO238XQVoaVM16nbV24bb+SXUU4tqC67X3JzM6Dp6ruxSjGG8nfObeni77OjhO/zEQspR1Sv7HAp+Ye/Vcnf7/GmhbFZnJRWxK" +
                "00PZqUONyjZu2t2ADVQWCnA1zGQA3SCo376rc=" +
              "</Modulus>" +
              "<Exponent>AQAB</Exponent>" +
              "<P>" +
                "rNScwklj4zGEw7qCL0YRiONsX82FQoAVaaMQgW6SMmxrIeAdooQd2eQLfL2gNy5+t2hmaUvGetXYG/rLIm+rVQ==" +
              "</P>" +
              "<Q>" +
                "+ubdBzBeRD2rNyFWM0ukwIDjlF7k0Lp6HCTWRwQqfZc0gZjM4qAdrxCu4BGFDSdgvq73U+BFSmXwYCQda4z12w==" +
              "</Q>" +
              "<DP>" +
                "C0VqW7lRjFWEZQdayh51skmynaTXlfiobNU3lFlTq3oqmnD1Pc4D7FvU6/Op6S9dEDT8yM0qSoR7rYdzi/FgaQ==" +
              "</DP>" +
              "<DQ>" +
                "BpHM78dAcKD8vrDMxQMSCUhWrSfe7eg0ElCUm79sLWWsJkiN9NEkddUF/y/2P+XsDpIeP7/7kHsi1CGd85b5SQ==" +
              "</DQ>" +
              "<InverseQ>" +
                "lc9z0l5CoCUYrlKrjX2pkZKCfkIXFzLzJFjmLLK9JxpPekPrJ5hTItkt6I663NmrR0GfsqhMPAakf2pG/mj68w==" +
              "</InverseQ>" +
              "<D>" +
                "D2eE1i7IBZuYhtYvu5pt1gEg3HBzAjNnMZ0mvrGfsM2lyfWGb3Z7BBB3Xk2jlTlO3aSiVaPK5j8UBsza6qxmYTALCTiJWCMP/0nqurRaVE56qdh8zrcB/CXlKbAdjYIZl88v3c8W5ZlEr/RgETidT3UOn80WOb4GUalmaQkm5kE=" +
              "</D>" +
            "</RSAKeyValue>";
    }
}
