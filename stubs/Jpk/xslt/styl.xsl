<?xml version="1.0" encoding="utf-8"?>
<!-- Stand-in for the stylesheet the tax administration publishes at a JPK V7 report's namespace address + "styl.xsl"
     (V7M and V7K alike, served by CrdXmlResolver from the folder of the setting XsltFolder): a plain HTML page of the
     report's header, taxpayer and declaration positions, with what is left of the register's summaries, and a closing note. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:template match="/">
    <html>
      <head>
        <style type="text/css">td { padding: 2px 6px; } .etykieta { font-weight: bold; }
@media print { .lamstrone { display: none; } }
</style>
      </head>
      <body>
        <div class="naglowek">
          <table>
            <tr><td colspan="2"><xsl:value-of select="/*/*[local-name()='Naglowek']/*[local-name()='KodFormularza']/@kodSystemowy"/></td></tr>
            <xsl:for-each select="/*/*[local-name()='Naglowek']/* | /*/*[local-name()='Podmiot1']/*/*">
              <tr><td class="etykieta"><xsl:value-of select="local-name()"/></td><td class="wartosc"><xsl:value-of select="."/></td></tr>
            </xsl:for-each>
          </table>
        </div>
        <table>
          <xsl:for-each select="//*[local-name()='PozycjeSzczegolowe']/* | //*[local-name()='SprzedazCtrl' or local-name()='ZakupCtrl']/*">
            <tr><td><xsl:value-of select="local-name()"/></td><td><xsl:value-of select="."/></td></tr>
          </xsl:for-each>
        </table>
        <div class="lamstrone">Plik JPK: <xsl:value-of select="//*[local-name()='DataWytworzeniaJPK']"/>, <xsl:value-of select="//*[local-name()='NazwaSystemu']"/></div>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
